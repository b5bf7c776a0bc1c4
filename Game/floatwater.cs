/*
 * Applies a buoyancy force at an offset point when that point is within floatHeight above
 * waterLevel or anywhere below it, damped by vertical velocity.
 */
using System;
using UnityEngine;

[Serializable]
public class floatwater : MonoBehaviour
{
	public float waterLevel;
	public float floatHeight;
	public Vector3 buoyancyCentreOffset;
	public float bounceDamp;
	private float forcefactor;
	private Vector3 actionpoint;
	private Vector3 upligt;

	public void FixedUpdate()
	{
		this.actionpoint = this.transform.position + this.transform.TransformDirection(this.buoyancyCentreOffset);
		// With floatHeight 2 and the point 0.5 above water, the factor is 1 - 0.25 = 0.75, and it
		// grows as the point sinks.
		this.forcefactor = 1f - (this.actionpoint.y - this.waterLevel) / this.floatHeight;
		if (!(this.forcefactor <= 0f))
		{
			// Upward velocity is subtracted, so a rising body gets less lift and its bounce is
			// damped.
			this.upligt = -Physics.gravity * (this.forcefactor - this.GetComponent<Rigidbody>().velocity.y * this.bounceDamp);
			this.GetComponent<Rigidbody>().AddForceAtPosition(this.upligt, this.actionpoint);
		}
	}
}
