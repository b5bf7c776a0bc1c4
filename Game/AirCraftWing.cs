using UnityEngine;

/// <summary>
/// Shows the car's wings for flight mode, with gravity off while they are out.
/// </summary>
public class AirCraftWing : MonoBehaviour {

	public GameObject wings;

	public void EnableAirWing() {
		wings.SetActive(true);
		GetComponent<Rigidbody>().useGravity = false;
	}

	public void DisableAirWing() {
		wings.SetActive(false);
		GetComponent<Rigidbody>().useGravity = true;
	}
}
