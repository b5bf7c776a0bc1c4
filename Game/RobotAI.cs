/*
 * Makes an enemy fire both of its bullet objects while the RAIN agent's working memory holds
 * "attackonplayer" as true, at most about once per second.
 */
using UnityEngine;
using RAIN.Core;

public class RobotAI : MonoBehaviour {

	private AIRig agent;

	public GameObject EnemyBullet1;
	public GameObject EnemyBullet2;
	public GameObject UIscriptcallin;

	public GameObject EnemyPrefab;

	public GameObject BulletHitParticles;

	private int totalBullets = 20;

	public bool Check;

	private int bulletcount;

	private bool particlehit;


	public GameObject healthBar;
	private float health;


	// Use this for initialization
	void Start () {
		bulletcount = 0;
		agent = this.GetComponentInChildren<AIRig> ();
		EnemyBullet1.SetActive (false);
		EnemyBullet2.SetActive (false);
		particlehit = true;
	}
	
	// Update is called once per frame
	void Update () {

		if (agent.AI.WorkingMemory.GetItem<bool> ("attackonplayer")) {

			// Check blocks further shots until UpdateCheck clears it one second later. A flag held
			// true for 3.5 s fires at roughly 0, 1, 2 and 3 s.
			if (!Check) {
				Check = true;

				EnemyBullet1.GetComponent<bullet>().onFireButton();
				EnemyBullet2.GetComponent<bullet>().onFireButton();
				Invoke ("UpdateCheck", 1f);
			}

			}
		}

	void UpdateCheck(){
		Check = false;
	}

	void OnParticleCollision(GameObject other)
	{
	}
}
