/*
 * Latches gndChk true once a ground-tagged collider lies within 0.5 units, starts the attached
 * AudioSource when the object begins moving, and stops it on any still frame.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour {
	public bool gndChk = false;
	private Vector3 postPos = Vector3.zero;
	private bool secheck = false;
	// Use this for initialization
	void Start () {
	
	}
	void Update () {
		if (!gndChk) {
			Collider[] cols = Physics.OverlapSphere (transform.position, 0.5f);
			foreach (var col in cols) {
				if (col.tag == "ground") {
					gndChk = true;
				}
			}
		}
		var newp = transform.position;
		if (newp != postPos) {
			// secheck stops Play from restarting the sound every frame of motion.
			if(!secheck){
				GetComponent<AudioSource>().Play ();
				secheck = true;
			}
		} else {
			secheck = false;
			GetComponent<AudioSource>().Stop ();
		}
		postPos = transform.position;
	}
}
