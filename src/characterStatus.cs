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
		// The local player's copy takes them from this client and hands them to the other clients'
		// copies of this player, buffered for clients that come later.
		if (GetComponent<PhotonView>().isMine) {
			myTeamID = variableManage.myTeamID;
			characterNo = variableManage.characterNo;
			playerName = PhotonNetwork.playerName;
			photonNID = PhotonNetwork.player.ID;
			GetComponent<PhotonView>().RPC("statusRPC", PhotonTargets.OthersBuffered, myTeamID, playerName, characterNo, photonNID);
		}
	}

	// Sent by the owner's copy: another client's player takes its owner's values.
	[PunRPC]
	void statusRPC(int teamID, string name, int charaNo, int ownerNID) {
		myTeamID = teamID;
		playerName = name;
		characterNo = charaNo;
		photonNID = ownerNID;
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
