/*
 * Spawns a particle effect that follows the projectile, and on the first collision spawns an
 * impact effect, calls EnemyHeathManager.PlayerEnd or CollisonController.SetHealth on the hit
 * object depending on its tag, then destroys itself. The Player and Enemy flags mark which side
 * fired it, so that side's targets are skipped.
 */
using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
    public GameObject impactParticle;
    public GameObject projectileParticle;

	public bool Player;
	public bool Enemy;

    public GameObject[] trailParticles;

    [HideInInspector]
    public Vector3 impactNormal; //Used to rotate impactparticle.

    // Use this for initialization
    void Start ()
	{
		projectileParticle = Instantiate(projectileParticle, transform.position, transform.rotation) as GameObject;
		impactParticle.GetComponent<AudioSource> ().volume = 1f;
		projectileParticle.GetComponent<AudioSource> ().volume = 1f;
		// Parenting keeps the spawned effect moving with the projectile.
		projectileParticle.transform.parent = transform;
	}
	
	void OnCollisionEnter (Collision hit)
	{
		// The field now holds the spawned copy, so the later Destroy removes that copy rather than
		// the asset it came from.
		impactParticle = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal)) as GameObject;

		// The hit object must carry an EnemyHeathManager, or GetComponent returns null and the
		// call throws.
		if(hit.gameObject.tag == "joy3" && Enemy == false)
		{
			hit.gameObject.GetComponent<EnemyHeathManager> ().PlayerEnd();
		}

		if(hit.gameObject.tag == "Ended" && Enemy == false)
		{
			hit.gameObject.GetComponent<EnemyHeathManager> ().PlayerEnd();
		}

		if (hit.gameObject.tag == "Player" && Player == false)
		{
			hit.gameObject.GetComponent<CollisonController> ().SetHealth ();
		}



		foreach (GameObject trail in trailParticles)
        {
        }
		Destroy(projectileParticle, 3f);
        Destroy(impactParticle, 5f);
        Destroy(gameObject);
        
    }
}
