using UnityEngine;

/// <summary>
/// Start and Update do nothing; only the scale reference is held.
/// </summary>
public class CollisionInteger : MonoBehaviour
{

    public Transform scale;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
