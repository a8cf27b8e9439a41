using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both Unity callbacks here are empty and do nothing.
/// </summary>
public class yellowgreenWakuScr : MonoBehaviour {


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
