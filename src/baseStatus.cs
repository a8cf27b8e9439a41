/*
 * Holds one integer base ID, set per object in the Inspector.
 */
using UnityEngine;

public class baseStatus : MonoBehaviour {

	public int baseID;
	
}
