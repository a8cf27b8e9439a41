using UnityEngine;

/// <summary>
/// The player's weapons: the bomb stock, the block frame flag and the summoned unit's shots.
/// </summary>
public class weaponManage : MonoBehaviour {
	// true while a block frame is out
	public bool createblockflag = false;
	public int bombNum = 3;
	public int bombMax = 3;

	public void bombreload () {
		bombNum = bombMax;
	}

	// Sent by udongeskill through its summoner's view: the shot carries this player's team, ID
	// and character, so that its owner reports its hits and its team is spared.
	[PunRPC]
	void udongeskillshot (string shotname, Vector3 pos, Quaternion rot) {
		GameObject shot = Instantiate(Resources.Load(shotname), pos, rot) as GameObject;
		characterStatus status = GetComponent<characterStatus>();
		shotobjScr so = shot.GetComponent<shotobjScr>();
		so.teamID = status.myTeamID;
		so.pnPID = status.photonNID;
		so.charaID = status.characterNo;
	}
}
