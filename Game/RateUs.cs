/*
 * Shows the rate dialog in place of the Replay button until "rateuscheck" is saved as 1. rateNow
 * saves that flag, opens the store page and hides the dialog half a second later, while later
 * hides it at once.
 */
using UnityEngine;

public class RateUs : MonoBehaviour {

	public GameObject rateusDailog, Replay;
	// Use this for initialization
	void Start () {
		Replay.SetActive (true);
		showRateUs ();
	}

	void showRateUs() {
		if (PlayerPrefs.GetInt("rateuscheck") != 1 ) {
			Replay.SetActive(false);
			rateusDailog.SetActive(true);

		}
	}

	public void rateNow()
	{
		Debug.Log("now");
		PlayerPrefs.SetInt("rateuscheck",1);
		PlayerPrefs.Save();
		Application.OpenURL("market://details?id=com.example.game");
		Invoke ("rateHide", 0.5f);
	}

	public void later()
	{
		Debug.Log("later");
		rateHide ();
	}

	void rateHide()
	{
		rateusDailog.SetActive (false);
		Replay.SetActive (true);
	}
}
