using UnityEngine;

public class blueWakuScr : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// The frame position is chosen once at Start: x -56 from stage 2 up, x 168 below that, and
		// y 28 in both cases.
		if(variableManage.stageNo >= 2){
			transform.localPosition = new Vector3(-56.0f,28.0f,0);
		}else if(variableManage.stageNo < 2){
			transform.localPosition = new Vector3(168.0f,28.0f,0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
