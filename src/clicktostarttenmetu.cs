/*
 * Blinks a Text while tenmetuSwitch is true, flipping its visibility about every 0.08 seconds;
 * onoff remembers whether the Text was last shown.
 */
using UnityEngine;
using UnityEngine.UI;


public class clicktostarttenmetu : MonoBehaviour
{
	public bool tenmetuSwitch = false;
	float tenmetuCount = 0;
	private bool onoff = false;
	// Use this for initialization
	//関数。最初に読み込まれるやつ
	void Start()
	{
	}
	void Enabled()
	{
		tenmetuSwitch = false;
		onoff = false;
	}
 
	// Update is called once per frame
	//関数。ゲームループで呼ばれるやつ
	void Update()
	{
		if (tenmetuSwitch)
			{
				tenmetuCount += Time.deltaTime;
				if (tenmetuCount > 0.08f)
				{
					if (onoff)
					{
						GetComponent<Text>().enabled = false;
						onoff = false;
					}else
					{
						GetComponent<Text>().enabled = true;
						onoff = true;
					}
					// Resetting instead of subtracting drops the overshoot, so each phase lasts at
					// least 0.08 s.
					tenmetuCount = 0.0f;
				}
			}
	}
}
