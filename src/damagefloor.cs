/*
 * Sinks itself to y -0.6 at start and sets health to zero when the local client's own Player
 * enters its trigger.
 */
using UnityEngine;

public class damagefloor : MonoBehaviour {

	private Vector3 initialPosition;
	public movedir movedir;

	public float speed = 0f;
	public float timecycle = 0f;
	
	// Use this for initialization
	void Start () {
		initialPosition = transform.position;
		transform.position = new Vector3(transform.position.x, -0.6f, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter(Collider collider){
		// The isMine check keeps a client from killing another client's player.
		if (collider.tag == "Player" && collider.gameObject.GetComponent<PhotonView>().isMine)
			variableManage.currentHealth = 0f;
	}
}
