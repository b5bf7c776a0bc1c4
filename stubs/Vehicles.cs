// Stand-ins for the Realistic Car Controller package (RCCCarControllerV2, RCCCarCamera) and the
// flight camera (FlightView): only the fields that the game sets. Driving and flying are not rebuilt.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour { }

public class RCCCarCamera : MonoBehaviour
{
	public Transform playerCar;
}

public class FlightView : MonoBehaviour
{
	public GameObject Target;
}
