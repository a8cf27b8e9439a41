/*
 * A block holding a flag at height 1.6; a shot, an explosion trigger or a direct call breaks it,
 * releasing the flag and scattering particles.
 */
using UnityEngine;

public class flagblock : MonoBehaviour {

	public GameObject flagObj;
	public GameObject block_particle;
	private Vector3 pos;
	private PhotonView gameSysPV;
	
	// Use this for initialization
	void Awake()
	{
		pos = new Vector3(transform.position.x, 1.6f, transform.position.z);
		transform.position = pos;
		gameSysPV = GameObject.FindGameObjectWithTag("GameController").GetComponent<PhotonView>();
	}
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == "shot"){
			breakBlock();
		}
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag == "explosion"){
			breakBlock();	
		}
	}
	
	//block破壊関数
	//Block破壊時パーティクルを生成
	public void breakBlock()
	{   
		GetComponent<BoxCollider>().enabled = false;
		GetComponent<Renderer>().enabled = false;
		
		// Unparenting first keeps the flag alive when this block is destroyed below, since
		// children are destroyed with their parent.
		flagObj.transform.parent = null;
		
		for (int i = 0; i < 10; i++)
		{
			pos.y = Random.RandomRange(-1, 6f);
			GameObject obj = Instantiate(block_particle ,pos ,Quaternion.identity) as GameObject;
		}
		Destroy(this.gameObject);
	}
	

	[PunRPC]
	protected void DestroyblockRPC()
	{
		// Unlike breakBlock, this removes the networked object through Photon for all clients.
		PhotonNetwork.Destroy(this.gameObject);
	}
}
