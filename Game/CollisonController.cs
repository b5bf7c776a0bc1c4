using UnityEngine;

/// <summary>
/// Each enemy shot takes one off the player's health; at zero the level fails, as on an obstacle.
/// </summary>
public class CollisonController : MonoBehaviour {

	public int health = 5;

	public void SetHealth() {
		health--;
		if (health <= 0) {
			GamePlay.isFly = false;
			Application.LoadLevel("FailedLevel");
		}
	}
}
