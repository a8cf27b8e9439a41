using UnityEngine;

/// <summary>
/// The player's movement speed, raised by the speed pickup.
/// </summary>
public class characterMove : MonoBehaviour {
	public float speed = 10f;
	public float speedUpStep = 2f;

	public void speedUp () {
		speed += speedUpStep;
	}
}
