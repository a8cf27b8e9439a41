/*
 * Flag pickup: destroyFlag() plays the getFlag effect on every client, asks the others to delete
 * the flag with this PhotonView ID, then deletes the local copy.
 */
using UnityEngine;

public class flagscr1 : MonoBehaviour {

	private GameObject[] players;
	public GameObject effect;
	private PhotonView PV;
	public float onDistance = 2.0f;
	float checkTime = 0.0f;
	
	// Use this for initialization
	void Start () {
		PV = GetComponent<PhotonView>();		
		Debug.Log(PV.viewID);
	}
	
	// Update is called once per frame
	void Update () {
		checkTime += Time.deltaTime;
	}
	
	[PunRPC]
	void destroyFlag(int id){
		GameObject[] obj;
		obj = GameObject.FindGameObjectsWithTag("flag");
		foreach(GameObject go in obj){ 
			// Matching viewID picks out this flag among all objects tagged flag.
			if(go.GetComponent<PhotonView>().viewID == id)
				Destroy(go);
		}	
	}
	
	void OnTriggerEnter(Collider col){
		Debug.Log(col.tag);
	}
	
	public void destroyFlag(){
		PV.RPC("geteffect", PhotonTargets.All, "Effect/getFlag", transform.position);
		PV.RPC("destroyFlag", PhotonTargets.Others, PV.viewID);
		// Both RPCs go out before Destroy, while PV still exists.
		Destroy(this.gameObject);
	}
	
	[PunRPC]
	void geteffect(string name, Vector3 pos){
		GameObject obj = Instantiate(Resources.Load(name), pos, Quaternion.Euler(-90, 0, 0)) as GameObject;
	}
}
