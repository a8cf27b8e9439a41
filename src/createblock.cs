/*
 * Grows a placed block out of the floor and breaks it into particles when a shot or explosion
 * touches it. Start pins it at ground level, then Update raises it to 1.6 and stretches it along
 * local z while fading it in, enabling the BoxCollider only once the rise ends. It also exposes
 * RPCs that spawn a named Resources prefab at a given pose.
 */
using UnityEngine;

public class createblock : MonoBehaviour {
	
	public GameObject block_particle;
	Vector3 startpos;
	Vector3 endpos;
	Vector3 startscale;
	Vector3 endscale;
	/// <summary>
	/// Character 4 raises its blocks in one second; every other value takes two.
	/// </summary>
	public int charaNo = 0;
	public PhotonView gameSysPV;
	public string itemHealName;
	public string itemBombName;
	public string itemSpeedName;
	float movetime;
	
	private Vector3 pos;
	private MeshRenderer mesh;
	
	// Use this for initialization
	void Awake () {
		mesh = GetComponent<MeshRenderer>();
		gameSysPV = GameObject.FindGameObjectWithTag("GameController").GetComponent<PhotonView>();

	}
	
	void Start () {
		startscale = new Vector3(150f, 150f, 0f);
		endscale = new Vector3(150f, 150f, 70f);
		startpos = new Vector3(transform.position.x, 0f, transform.position.z);
		transform.position = startpos;
		endpos = new Vector3(transform.position.x, 1.6f, transform.position.z);
		// pos keeps the block's x and z so breakBlock can scatter particles over its column.
		pos = new Vector3(transform.position.x, 1.6f, transform.position.z);
		movetime = 0f;
	}

	// Update is called once per frame
	void Update () {
		if (charaNo != 4){
			if (movetime < 2){
				movetime += Time.deltaTime;
				// Dividing by 2 maps two seconds onto t from 0 to 1; at movetime 1, y is 0.8,
				// scale z is 35 and alpha 0.5.
				transform.position = Vector3.Lerp(startpos, endpos, movetime/2);
				transform.localScale = Vector3.Lerp(startscale, endscale, movetime/2);
				mesh.material.color = new Color(1f, 1f, 1f, movetime/2);
			}else{
				gameObject.GetComponent<BoxCollider>().enabled = true;
				mesh.material.color = new Color(1f, 1f, 1f, 1f);
			}
		}else if (charaNo == 4){
			if (movetime < 1){
				movetime += Time.deltaTime;
				transform.position = Vector3.Lerp(startpos, endpos, movetime);
				transform.localScale = Vector3.Lerp(startscale, endscale, movetime);
				mesh.material.color = new Color(1f, 1f, 1f, movetime);
			}else{
				gameObject.GetComponent<BoxCollider>().enabled = true;
				mesh.material.color = new Color(1f, 1f, 1f, 1f);
			}
		}
	}
	
	void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == "shot"){
			// Unity defers Destroy to the end of the frame, so breakBlock below still runs.
			Destroy(gameObject);
			breakBlock();
		}
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag == "explosion"){
			Destroy(gameObject);
			breakBlock();				
		}
	}
	
	void breakBlock()
	{
		for (int i = 0; i < 10; i++)
		{
			// The int -1 widens to float, so each of the 10 particles gets a height from -1 to 6.
			pos.y = Random.RandomRange(-1, 6f);
			GameObject obj = Instantiate(block_particle ,pos ,Quaternion.identity) as GameObject;
		}
	}
	
	[PunRPC]
	void itemHeal(string name, Vector3 pos, Quaternion rot)
	{
		GameObject obj = Instantiate(Resources.Load(name), pos, rot) as GameObject;
	}
	
	[PunRPC]
	void itemBomb(string name, Vector3 pos, Quaternion rot)
	{
		GameObject obj = Instantiate(Resources.Load(name), pos, rot) as GameObject;
	}

	[PunRPC]
	void itemSpeed(string name, Vector3 pos, Quaternion rot)
	{
		GameObject obj = Instantiate(Resources.Load(name), pos, rot) as GameObject;
	}
}
