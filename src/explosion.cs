/*
 * Makes a short-lived blast: the object lives 2 seconds and its sphere collider 0.5 seconds. When
 * atarihantei is set, a one-time OverlapSphere at Start breaks blocks, sets off landmines and
 * bombs, and kills the local player it reaches.
 */
using UnityEngine;

public class explosion : MonoBehaviour {

	public bool atarihantei = false;
	public float radius = 4;
	public float pow = 2;
	public int teamID = 0;
	int charaID = 4;
	
	// Use this for initialization
	void Start () {

		Destroy(gameObject, 2);
		Destroy(GetComponent<SphereCollider>(), 0.5f);
		Debug.Log(teamID);
		if(atarihantei == true)
		{
			Collider[] atari = Physics.OverlapSphere(transform.position, radius); //爆発の当たり判定
			
			foreach(Collider hit in atari) //もし爆発にあたったオブジェクトが～なら。
			{
				if(hit.gameObject.tag == "block")
				{
					hit.GetComponent<block>().breakBlock();
				}
				if(hit.gameObject.tag == "blockitem")
				{
					hit.GetComponent<blockitem>().breakBlock();
				}
				if(hit.gameObject.tag == "flagblock"){
					hit.GetComponent<flagblock>().breakBlock();
				}
				if(hit.gameObject.tag == "Player" || hit.gameObject.tag == "enemy")
				{
					// Only the owning client applies the kill, recording teamID as killer, so each
					// player is killed once by their own client.
					if (hit.gameObject.GetComponent<PhotonView>().isMine == true){
							variableManage.currentHealth = 0;
							variableManage.killerTeamNo = teamID;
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
