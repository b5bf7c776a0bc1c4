/*
 * Each Fire1 press spawns a projectile at this transform, moving along its local forward axis.
 */
using System;
using UnityEngine;

[Serializable]
public class shoot : MonoBehaviour
{
	public Rigidbody projectile;
	public int speed = 20;

	public void Update()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			Rigidbody instance = (Rigidbody)Instantiate(this.projectile, this.transform.position, this.transform.rotation);
			// The local forward direction times speed becomes the world-space launch velocity.
			instance.velocity = this.transform.TransformDirection(Vector3.forward * this.speed);
		}
	}
}
