using System;
using UnityEngine;

[Serializable]
public class shoot : MonoBehaviour
{
	public UnityEngine.Rigidbody projectile;
	public int speed = 20;

	public void Update()
	{
		if (UnityEngine.Input.GetButtonDown("Fire1"))
		{
			UnityEngine.Rigidbody instance = null;
			instance = (UnityEngine.Rigidbody)UnityEngine.Object.Instantiate(this.projectile, this.transform.position, this.transform.rotation);
			// Speed is along the shooter's local forward axis, in units per second.
			instance.velocity = this.transform.TransformDirection(Vector3.forward * (float)this.speed);
		}
	}
}
