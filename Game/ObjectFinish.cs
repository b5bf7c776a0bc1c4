using UnityEngine;

public class ObjectFinish : MonoBehaviour {

	// Use this for initialization
	void Start () {
       
	}
	
	// Update is called once per frame
	void Update () {
	   
	}
    /// <summary>
    /// Any Player-tagged collider touching this object fails the level.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag=="Player")
        {
            // Cleared because the static flag would otherwise carry into the next scene.
            GamePlay.isFly = false;
            Application.LoadLevel("FailedLevel");
        }

    }
}
