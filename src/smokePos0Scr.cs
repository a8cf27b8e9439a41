using UnityEngine;

public class smokePos0Scr : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Lives 10 seconds.
        Destroy(this.gameObject, 10);
	}
	
	// Update is called once per frame
	void Update () {
        // Pinned to its parent's origin every frame so the smoke follows the parent.
        transform.localPosition = new Vector3(0, 0, 0);
	}
}
