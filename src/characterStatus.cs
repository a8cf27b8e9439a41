using UnityEngine;

/// <summary>
/// Who a player is: team, name, character and the owner's player ID.
/// </summary>
public class characterStatus : MonoBehaviour {
	public int myTeamID = 0;
	public string playerName;
	public int characterNo = 0;
	public int photonNID = 0;

	// Use this for initialization
	void Start () {
		// The local player's copy takes them from this client.
		if (GetComponent<PhotonView>().isMine) {
			myTeamID = variableManage.myTeamID;
			characterNo = variableManage.characterNo;
			playerName = PhotonNetwork.playerName;
			photonNID = PhotonNetwork.player.ID;
		}
	}

	// Sent by the shooter's client; only the hit player's own client takes the damage.
	[PunRPC]
	void damageProcess(int photonNID, int teamID, int charaNo) {
		if (PhotonNetwork.player.ID == photonNID) {
			variableManage.currentHealth -= 1;
			variableManage.killerTeamNo = teamID;
		}
	}
}
