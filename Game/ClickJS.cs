using UnityEngine;

public class ClickJS : MonoBehaviour
{
	// Sizes are made for a screen 1024 pixels wide.
	public static float getMWidth(float size)
	{
		return size * Screen.width / 1024f;
	}
}
