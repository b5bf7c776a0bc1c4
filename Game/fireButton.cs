using UnityEngine;

/// <summary>
/// The car's fire button: every gun fires once.
/// </summary>
public class fireButton : MonoBehaviour {

	public GameObject[] bullets;

	public void Shoot() {
		for (int i = 0; i < bullets.Length; i++) {
			bullets[i].GetComponent<bullet>().onFireButton();
		}
	}
}
