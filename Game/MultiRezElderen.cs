/*
 * Computes the screen's width-to-height ratio on Awake, cut down to two decimals: 1920 by 1080
 * gives 1.77.
 */
using UnityEngine;

public class MultiRezElderen : MonoBehaviour {
	bool dialogue = true;

	void Awake(){
		float currentScreenAspectRatio = (float) Screen.width / (float) Screen.height;  
		currentScreenAspectRatio = Mathf.Floor(currentScreenAspectRatio * 100.0f) / 100.0f;
	}
}
