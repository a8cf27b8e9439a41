using UnityEngine;

public class destroy_block : MonoBehaviour {

	public float destroyTime = 1;
	
	// Use this for initialization
	void Start () {
		// destroyTime is in seconds, counted from Start.
		Destroy(gameObject, destroyTime);
	}
	
}
