using UnityEngine;

/// <summary>
/// One gun: each call fires a projectile along the gun's forward axis, as shoot does on Fire1. It
/// works while the gun's object is hidden.
/// </summary>
public class bullet : MonoBehaviour {

	public Rigidbody projectile;
	public int speed = 20;

	public void onFireButton() {
		Rigidbody instance = (Rigidbody)Instantiate(projectile, transform.position, transform.rotation);
		instance.velocity = transform.TransformDirection(Vector3.forward * speed);
	}
}
