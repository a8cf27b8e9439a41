/*
 * Handles pickups touched by the local player. A flag sets this team's flag state in
 * variableManage, and an item restores health, reloads bombs or raises speed. Each case plays a
 * sound, calls the pickup's destroy method and, for items, spawns an effect. Only the client that
 * owns the parent PhotonView acts on a touch.
 */
using UnityEngine;

public class itemGet : MonoBehaviour {
	private float searchTime;
	private Quaternion quat;
	private  PhotonView PV;

	public AudioClip itemget;
	public AudioClip flagget;
	public AudioClip healget;

	// Use this for initialization
	void Start () {
		// The PhotonView comes from a parent, so this collider sits under the networked player
		// object.
		PV = GetComponentInParent<PhotonView> ();
		searchTime = 0;
		quat = Quaternion.Euler(-90,0,0);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if (PV.isMine) {
						if (col.tag == "flag") {
								GetComponent<AudioSource> ().PlayOneShot (flagget);
								// A team ID other than 1 or 2 sets no flag state, but the sound
								// still plays and the flag is still destroyed.
								if (variableManage.myTeamID == 1) {
										variableManage.team1getFlag = true;
								} else if (variableManage.myTeamID == 2) {
										variableManage.team2getFlag = true;
								}
								int flgaviewID = col.GetComponent<PhotonView> ().viewID;
								col.GetComponent<flagscr1> ().destroyFlag ();
								variableManage.flag = col.gameObject;
								Debug.Log (variableManage.flag);

						}
			if (col.tag=="item"){
				Debug.Log ("itemgetのところを通った : "+Item.none);

				Item itm=col.transform.GetComponent<itemScr>().item;
				//エナジー
						if (itm==Item.none) {
								Debug.Log ("itemgetのところを通った");
								GetComponent<AudioSource> ().PlayOneShot (healget);
								variableManage.currentHealth = 2;
								col.gameObject.GetComponent<itemScr>().destroyItem();
								GameObject c = Instantiate(Resources.Load("Effect/healEffect"),transform.position,quat) as GameObject;
				} else if (itm==Item.bomb) {
								GetComponent<AudioSource> ().PlayOneShot (itemget);

								weaponManage WM=transform.GetComponentInParent<weaponManage>();
								WM.bombreload();
								col.gameObject.GetComponent<itemScr>().destroyItem();
								GameObject c = Instantiate(Resources.Load("Effect/itemGet") ,transform.position,quat) as GameObject;
						}else if(itm==Item.speed){
								GetComponent<AudioSource> ().PlayOneShot (itemget);
								characterMove speed = transform.GetComponentInParent<characterMove>();
								speed.speedUp();
								col.gameObject.GetComponent<itemScr>().destroyItem();
								GameObject c = Instantiate(Resources.Load("Effect/itemGet") ,transform.position,quat) as GameObject;
						}
			}

				}
	}
}
