using UnityEngine;
using UnityEngine.UI;
public class IncentiveRate : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
	void Start () {

	}
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Marks the game as rated so CheckRating stops showing the prompt, and adds 1000 to the
	/// "coins" balance on each tap.
	/// </summary>
	public void Clicked(){
		Application.OpenURL("market://details?id=com.example.othergame");
		PlayerPrefs.SetInt("AlreadyRated",1);
		PlayerPrefs.Save ();
		PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt("coins") + 1000);
		PlayerPrefs.Save ();
		this.gameObject.SetActive(false);
	}
}
