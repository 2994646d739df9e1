using UnityEngine;
using UnitySteer.Behaviors;

/// <summary>
/// Turns the object by rotationSpeed degrees per second on each axis: a y of 10 makes a full turn
/// in 36 s.
/// </summary>
public class PlanetRotation : MonoBehaviour 
{
	public Vector3 rotationSpeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.eulerAngles += new Vector3(rotationSpeed.x * Time.deltaTime, rotationSpeed.y * Time.deltaTime, rotationSpeed.z * Time.deltaTime);
	}

}
