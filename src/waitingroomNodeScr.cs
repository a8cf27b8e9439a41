/*
 * Colours a lobby node by teamID and shows the portrait matching charaID, checked every frame so
 * values set after the node is created still take effect. Team 1 is blue, 2 red, 3 yellow and 4
 * green, and any other value is white. Characters 1 to 4 each turn on one Image; 0 or other values
 * turn on none, and this script never turns a portrait off.
 */
using UnityEngine;
using UnityEngine.UI;


public class waitingroomNodeScr : MonoBehaviour {

	public Text charaObj;

	public Image reimu;
	public Image udonge;
	public Image sakuya;
	public Image nitori;
	public int teamID=0;
	public int charaID=0;




	// Use this for initialization
	void OnEnable () {
	}

	void OnDisable () {
	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (teamID == 1) {
			GetComponent<Image> ().color = new Color(0f,0.54f,1f,1);
		} else if (teamID == 2) {
			GetComponent<Image> ().color = new Color(1f,0.18f,0f,1);
		} else if (teamID == 3) {
			GetComponent<Image> ().color = new Color(1f,1f,0.31f,1);
			Debug.Log("ちーむID3通った");
		} else if (teamID == 4) {
			GetComponent<Image> ().color = new Color(0.12f,1f,0f,1);
		} else {
			GetComponent<Image> ().color =  Color.white;
		}

		switch (charaID) {
			case 0:
			break;
			case 1:
				reimu.gameObject.SetActive(true);
			break;
			case 2 :
				udonge.gameObject.SetActive (true);
			break;
			case 3 :
				sakuya.gameObject.SetActive (true);
			break;
			case 4 : 
				nitori.gameObject.SetActive (true);
			break;

		}
	}
}
