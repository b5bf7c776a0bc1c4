using UnityEngine;

/// <summary>
/// Plays the transformation effect where the vehicle stands; the effect is gone after 1 second.
/// </summary>
public class Anim : MonoBehaviour {

	public GameObject changeEffect;

	public void OnChange() {
		Destroy(Instantiate(changeEffect, transform.position, transform.rotation), 1f);
	}
}
