/*
 * Drives the level-failed screen. Replay spends one saved "EnergyRemainning" point and reloads the
 * "Simple" scene. At zero energy it offers a rewarded video instead, and watching it to the end
 * adds one point back without reloading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelFail : MonoBehaviour {

	public GameObject Loading, replay;

	// Use this for initialization
	void Start () {
		Loading.SetActive(false);
	}


	public void Replay() {

		// Only exactly zero triggers the ad; any other value, including a negative one, goes on to
		// subtract one more.
		if ( PlayerPrefs.GetInt("EnergyRemainning") == 0 ) {
			ShowRewardedAd();
		}
		else {
			Loading.SetActive(true);

			PlayerPrefs.SetInt("EnergyRemainning", PlayerPrefs.GetInt("EnergyRemainning")-1);
			PlayerPrefs.Save();

			replay.SetActive(false);
			Application.LoadLevel("Simple");
		}
	}




	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			// A skipped or failed ad leaves energy unchanged, and even after a finished one the
			// player must tap Replay again to play.
			PlayerPrefs.SetInt("EnergyRemainning", PlayerPrefs.GetInt("EnergyRemainning")+1);
			PlayerPrefs.Save();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
	
	void ShowRewardedAd()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show("rewardedVideo", options);
		}
		else {
			Debug.Log ("Rewarded Ad not Avaliable");
		}
	}


	public void MainMenu() {
		Loading.SetActive(true);
		replay.SetActive(false);
		Application.LoadLevel("MainMenu");
	}

	public void Active() {
		replay.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
