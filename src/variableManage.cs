using UnityEngine;

/// <summary>
/// The game's state that the scripts share across scenes.
/// </summary>
public class variableManage {
	public static int stageNo = 0;
	public static int myTeamID = 0;
	public static int characterNo = 0;
	public static int killerTeamNo = 0;
	// A player starts alive at 2, the health the heal pickup restores; 0 is dead.
	public static float currentHealth = 2;
	public static bool team1getFlag = false;
	public static bool team2getFlag = false;
	public static bool controlLock = false;
	public static GameObject flag;
	// null until the name is entered
	public static string playerName;
	public static float timeRest = 0;
}
