using UnityEngine;

public class Utility {

	// The current touch, in screen pixels.
	public static Vector3 touchPosition() {
		return Input.mousePosition;
	}
}
