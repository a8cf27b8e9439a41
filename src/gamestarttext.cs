/*
 * Moves the object right by speed world units every frame, pins it at local x 0 once it gets
 * there, and destroys it four seconds after Start.
 */
using UnityEngine;

public class gamestarttext : MonoBehaviour {
	private Vector3 startPos;
	public float speed = 10;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
		Destroy (this.gameObject, 4);
	}
    
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (transform.position.x + speed, transform.position.y, transform.position.z);
        
		// Any overshoot is clamped, so the text settles exactly at 0.
		if (transform.localPosition.x >= 0) {
			transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
