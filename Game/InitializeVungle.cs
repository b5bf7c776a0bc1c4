/*
 * Keeps one persistent object that starts the Vungle SDK and listens to its ad events. When a
 * fully watched ad finishes while the static rewardedAd flag is set, it adds 200 to the saved
 * "coins" balance. Handlers are attached in OnEnable and removed in OnDisable, so they fire only
 * while the object is enabled.
 */
using UnityEngine;

public class InitializeVungle : MonoBehaviour {
	public static bool simpleAd = false;
	public static bool rewardedAd = false;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
		Vungle.init("YOUR_VUNGLE_APP_ID", "ios", "vungleTest");
	}
	
	void OnEnable () {
		Vungle.onAdStartedEvent += onAdStartedEvent;
		Vungle.onAdFinishedEvent += onAdFinishedEvent;
		Vungle.adPlayableEvent += adPlayableEvent;
	}
	
	void OnDisable() {
		Vungle.onAdStartedEvent -= onAdStartedEvent;
		Vungle.onAdFinishedEvent -= onAdFinishedEvent;
		Vungle.adPlayableEvent -= adPlayableEvent;
	}
	
	void onAdStartedEvent() {
		Debug.Log("onAdStartedEvent");
	}
	
	void onAdFinishedEvent(AdFinishedEventArgs arg) {
		if (arg.IsCompletedView) {
			if (rewardedAd) {
				int coins = PlayerPrefs.GetInt("coins");
				coins += 200;
				PlayerPrefs.SetInt("coins", coins);

				Debug.Log("It was a rewarded Ad");
			}

			if (simpleAd) {
				Debug.Log("It was a simple Ad");
			}
		}
		
		// Both flags are cleared after every finished ad, whether it was completed or not, so a
		// flag applies to one ad only.
		simpleAd = false;
		rewardedAd = false;

		Debug.Log(string.Format("onAdFinishedEvent. watched: {0}, length: {1}, isCompletedView: {2}", arg.TimeWatched, arg.TotalDuration, arg.IsCompletedView));
	}
	
	void adPlayableEvent(bool playable) {
		Debug.Log("adPlayableEvent: " + playable);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
