/*
 * Reads the saved "Joystick" preference once at start, then either leaves the camera to head
 * tracking or turns it each frame from joystick axes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using CnControls;

public class MenuController : MonoBehaviour {
	public bool withJoystick;
	float horizontal;
	float vertical;
	float horizontal2;
	GameManager GM;
	void Start() {
		GM = GameManager.instance;
		// A missing key reads as 0, so only a stored 1 selects joystick mode.
		if (PlayerPrefs.GetInt ("Joystick") == 1) {
			withJoystick = true;
		} else {
			withJoystick = false;
		}
		if (withJoystick) {
			gameObject.GetComponent<GvrHead>().trackRotation = false;
		} else {
			gameObject.GetComponent<GvrHead>().trackRotation = true;
		}
	}
	void Update() {
		if (!withJoystick) {

		} else {
			horizontal = CnInputManager.GetAxis ("Horizontal");
			vertical = CnInputManager.GetAxis ("Vertical");
			// Rotation is in degrees per frame: full vertical deflection pitches 2° and full
			// horizontal deflection yaws 2°.
			transform.Rotate (vertical * 2f, horizontal * 2f, 0);
		}
	}
}
