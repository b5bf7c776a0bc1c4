using UnityEngine;

public class CheckRating : MonoBehaviour {

	public GameObject incentiveRating;
	// Use this for initialization
	void Start () {
		Debug.Log (PlayerPrefs.GetString ("CanRate"));
		// The prompt appears only when "CanRate" is exactly "YES" and IncentiveRate has not yet
		// stored AlreadyRated.
		if((PlayerPrefs.GetString ("CanRate") == "YES" && PlayerPrefs.GetInt("AlreadyRated") == 0)){
			Debug.Log ("In It");
			incentiveRating.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
