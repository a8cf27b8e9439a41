/*
 * Frames the local player's character icon: on start it tints its own Image by the local team and
 * turns on the one icon that matches the local character number, leaving all icons as set in the
 * editor for 0 or unknown numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class charawaku : MonoBehaviour
{
	public Image reimu;
	public Image udonge;
	public Image sakuya;
	public Image nitori;
	//関数。最初に読み込まれるやつ
	void Start()
	{
		//チームに対応する色にする
		if (variableManage.myTeamID == 1)
		{
			// Team 1 is blue; teams 2, 3 and 4 below are red, yellow and green, and any other ID
			// keeps the editor colour.
			GetComponent<Image>().color = new Color(0.0f ,0.54f ,1.0f ,1.0f);
		}
		else if (variableManage.myTeamID == 2)
		{
			GetComponent<Image>().color = new Color(1.0f ,0.18f ,0.0f ,1.0f);
		}
		else if (variableManage.myTeamID == 3)
		{
			GetComponent<Image>().color = new Color(1.0f ,1.0f ,0.31f ,1.0f);
		}
		else if (variableManage.myTeamID == 4)
		{
			GetComponent<Image>().color = new Color(0.12f ,1.0f ,0.0f ,1.0f);
		}
		//キャラクターによってアイコンを変える
		switch (variableManage.characterNo)
		{
		case 0:
			break;
		case 1:
			reimu.gameObject.SetActive(true);
			break;
		case 2:
			udonge.gameObject.SetActive(true);
			break;
		case 3:
			sakuya.gameObject.SetActive(true);
			break;
		case 4:
			nitori.gameObject.SetActive(true);
			break;
		default:
			break;
		}
	}
	
	// Update is called once per frame
	//関数。ゲームループで呼ばれるやつ
	void Update()
	{
		
	}
}
