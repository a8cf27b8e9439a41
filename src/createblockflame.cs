/*
 * Shows a ghost block in front of the player, snapped to a 3-unit grid each frame, until F cancels
 * it or makeblock asks every client over the game-system PhotonView to build the real block there.
 */
using UnityEngine;

public class createblockflame : MonoBehaviour {

	public string blockname;
	
	public PhotonView gameSysPV;
	public GameObject player;
	
	// Use this for initialization
	void Start () {
		transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
		gameSysPV = GameObject.FindGameObjectWithTag("GameController").GetComponent<PhotonView>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.F)){
			player.GetComponent<weaponManage>().createblockflag = false;
			Destroy(this.gameObject);
		}else{
			createblockset();
		}
	}
	
	void createblockset(){
		Vector3 rocation = player.transform.position + player.transform.forward * 3;
		float num = rocation.x;
		// C# % keeps the dividend's sign, hence the two branches; both round to the nearest
		// multiple of 3, e.g. 5 gives 6, 4 gives 3, -1 gives 0 and -2 gives -3.
		num %= 3;
		if (num >= 0){
			if (num > 1.5){
				num = 1f; 
			}else{
				num = 0f;
			}
		}else{
			if (num > -1.5){
				num = 1f;
			}else{
				num = 0f;
			}
		}
		rocation.x = Mathf.FloorToInt(rocation.x / 3) * 3 + num * 3;
		
		num = rocation.z;
		num %= 3;
		if (num >= 0){
			if (num > 1.5){
				num = 1f; 
			}else{
				num = 0f;
			}
		}else{
			if (num > -1.5){
				num = 1f;
			}else{
				num = 0f;
			}
		}
		rocation.z = Mathf.FloorToInt(rocation.z / 3) * 3 + num * 3;
		rocation.y = 1.6f;
		transform.position = rocation;
	}	
	
	public void makeblock(){
		gameSysPV.RPC("createblock", PhotonTargets.All, transform.position, transform.rotation, blockname, variableManage.characterNo);
		
		Destroy(this.gameObject);
	}
}
