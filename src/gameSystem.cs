using UnityEngine;

/// <summary>
/// The GameController's script: makes the items, blocks and explosions that the others ask for
/// through its PhotonView.
/// </summary>
public class gameSystem : MonoBehaviour {

	[PunRPC]
	void itemBomb(string name, Vector3 pos, Quaternion rot)
	{
		GameObject obj = Instantiate(Resources.Load(name), pos, rot) as GameObject;
	}

	[PunRPC]
	void itemSpeed(string name, Vector3 pos, Quaternion rot)
	{
		GameObject obj = Instantiate(Resources.Load(name), pos, rot) as GameObject;
	}

	// A block made by character 4 rises in 1 second instead of 2.
	[PunRPC]
	void createblock(Vector3 pos, Quaternion rot, string blockname, int charaNo)
	{
		GameObject obj = Instantiate(Resources.Load(blockname), pos, rot) as GameObject;
		obj.GetComponent<createblock>().charaNo = charaNo;
	}

	[PunRPC]
	void explode(Vector3 pos, string name)
	{
		GameObject obj = Instantiate(Resources.Load(name), pos, Quaternion.identity) as GameObject;
	}
}
