using UnityEngine;

/// <summary>
/// Each player shot takes one off the enemy's health; at zero the enemy is destroyed.
/// </summary>
public class EnemyHeathManager : MonoBehaviour {

	public int health = 3;

	public void PlayerEnd() {
		health--;
		if (health <= 0) {
			Destroy(gameObject);
		}
	}
}
