using UnityEngine;

public class VREnabler : MonoBehaviour {

	public GvrViewer CB;
	// Use this for initialization

	void Start()
	{	
		// A missing key reads as 0, so only a saved 1 turns VR on.
		if (PlayerPrefs.GetInt ("Vrmode") == 1) 
		{
			CB.VRModeEnabled = true;
		} 
		else 
		{
			CB.VRModeEnabled = false;
		}

	}

	// Update is called once per frame
	void Update () {


	
	}
}
