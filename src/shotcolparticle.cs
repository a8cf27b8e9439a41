using UnityEngine;

public class shotcolparticle : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Tips the effect 90 degrees about X, then removes it after 1 second.
        this.transform.Rotate(new Vector3(1, 0, 0), 90);
        Destroy(this.gameObject, 1f);
	}
    private void OnEnable()
    {
        Destroy(this.gameObject, 1f);
    }
    // Update is called once per frame
    void Update () {
    }
}
