/*
 * Initializes StartApp in Awake and loads an ad in Start; LoadAd shows a splash ad.
 */
using UnityEngine;
using StartApp;

public class AdController : MonoBehaviour
{
	
	void Awake () {
		StartAppWrapper.init ();
	}
	
	// Use this for initialization
	void Start () {
		StartAppWrapper.loadAd ();
	}
	
	void OnGUI(){
	}

	public void LoadAd()
	{
		StartAppWrapper.showSplash ();
	}
}
