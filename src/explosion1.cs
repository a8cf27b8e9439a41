/*
 * Works like the other blast with a one-shot OverlapSphere, but has no blockitem case and takes
 * only one health point from the local player, recording teamID as the killer.
 */
using UnityEngine;

public class explosion1 : MonoBehaviour {
	
	public bool atarihantei = false;
	public float radius = 4;
	public float pow = 2;
	//チームIDと、キャラクター。自分の弾にあたらないようにしている。
	public int charaID = 2;
	public int teamID = 0;
	
	// Use this for initialization
	void Start () {
		
		Destroy(gameObject, 2);
		// The sphere collider goes after 0.5 s while the object lingers to 2 s.
		Destroy(GetComponent<SphereCollider>(), 0.5f);
		
		Debug.Log(transform.position);
		if(atarihantei == true)
		{
			Collider[] atari = Physics.OverlapSphere(transform.position, radius); //爆発の当たり判定
			
			foreach(Collider hit in atari) //もし爆発にあたったオブジェクトが～なら。
			{
				if(hit.gameObject.tag == "block")
				{
					hit.GetComponent<block>().breakBlock();
				}
				if(hit.gameObject.tag == "flagblock"){
					hit.GetComponent<flagblock>().breakBlock();
				}
				if(hit.gameObject.tag == "Player" || hit.gameObject.tag == "enemy")
				{
					if (hit.gameObject.GetComponent<PhotonView>().isMine == true){
						Debug.Log(hit.GetComponent<characterStatus>().characterNo+" : "+teamID);
						// A character whose characterNo equals charaID takes no damage: with the
						// default 2, a character numbered 2 is spared even inside the radius.
						if(hit.GetComponent<characterStatus>().characterNo != charaID)
						{
							variableManage.currentHealth -= 1;
							variableManage.killerTeamNo = teamID;
							Debug.Log("爆発ヒット");
						}
					}
				}
				if(hit.gameObject.tag == "landmine"){
					hit.GetComponent<landmine>().destroyThisObj();
				}
				if(hit.gameObject.tag == "bomb"){
					hit.GetComponent<bomb1>().hitExplosion();
				}					
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
