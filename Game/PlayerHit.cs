/*
 * Fires a set of bullets while the player stays inside this trigger. The first stay step schedules
 * Upload two seconds later, and Upload fires each bullet in S, so a player who stays is shot about
 * every two seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHit : MonoBehaviour {

    public Transform Model;
    public Transform Player;
    public GameObject[] S;
    public bool CheckSeconds;
	// Use this for initialization
	void Start () {
        this.CheckSeconds = false;
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag =="Player")
        {
            Debug.Log("Player has entered");
            
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // The flag stops a new Invoke on every physics step; Upload clears it, which allows
            // the next volley to be scheduled.
            if (this.CheckSeconds == false)
            {
                this.CheckSeconds = true;
                Invoke("Upload", 2f);
            }
            Debug.Log("Player is staying");
        }
    }

    public void Upload()
    {
        for (int i = 0; i < S.Length; i++)
        {
            S[i].GetComponent<bullet>().onFireButton();
        }
        this.CheckSeconds = false;
    }
    // Update is called once per frame
    void Update () {
	 if (this.Player == null)
        {
            this.Player = GameObject.FindWithTag("Player").transform;
        }
	}
}
