using UnityEngine;

/// <summary>
/// Time-stop field: shots of other teams that enter it pause for stoptime minus actiontime.
/// </summary>
public class timestop : MonoBehaviour {
	public int teamID = 0;
	public float actiontime = 0f;
	public float stoptime = 0f;
}
