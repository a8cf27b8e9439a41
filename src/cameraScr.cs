using UnityEngine;

public class cameraScr : MonoBehaviour {
	public GameObject parent;
	public GameObject camPos;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Only health of exactly zero detaches the camera, which then stays in place and keeps
		// aiming at parent. Otherwise the camera is re-parented and copies camPos every frame.
		if (variableManage.currentHealth == 0) {
			gameObject.transform.parent = null;
            transform.LookAt(parent.transform.position);
			
		} else {
			transform.parent = parent.transform;
			transform.position = camPos.transform.position;
			transform.rotation = camPos.transform.rotation;
			
		}
		
}
}
