using UnityEngine;

public class heartRot : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Runs in FixedUpdate, so the spin rate follows the physics timestep rather than the frame
		// rate.
		transform.Rotate(new Vector3(0,0,1),2);

	}
}
