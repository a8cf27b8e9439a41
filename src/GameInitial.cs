/*
 * Forces a windowed 960x640, 60 Hz screen once when the runtime loads.
 */
using UnityEngine;

public class GameInitial {
	[RuntimeInitializeOnLoadMethod]
	static void OnRuntimeMethodLoad() {
		//解像度設定
		Screen.SetResolution (960, 640, false, 60);
	}
}
