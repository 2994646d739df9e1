/*
 * Holds button handlers for the menus: reloading or opening scenes, quitting, showing and hiding
 * two UI objects, and opening Play Games screens through PlayGamesManager. The ad handlers store a
 * target in the PlayerPrefs key "AdTo" before loading the "SDK" scene. An object named "splash"
 * loads "gameplay" after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour {
	public string openScene;
	public GameObject hideShowObject;
	public GameObject hideShowObject2;
	public Canvas canvasShowHide;

	void Start () {
		if (gameObject.name == "splash") {
			StartCoroutine ("Splash");
		}
	}

	public void StartGame () {
		// Hides only the parent Canvas, and the objects under it stay active.
		gameObject.GetComponentInParent<Canvas> ().enabled = false;
	}

	public void Restart () {
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	public void OpenScene () {
		// Time.timeScale is global and survives scene loads, so it is reset here.
		Time.timeScale = 1;
		SceneManager.LoadScene (openScene);
	}

	public void Quit () {
		Application.Quit ();
	}

	public void ShowUI () {
		hideShowObject.SetActive(true);
	}

	public void HideUI () {
		hideShowObject.SetActive(false);
	}

	public void ShowUI2 () {
		hideShowObject2.SetActive(true);
	}
	
	public void HideUI2 () {
		hideShowObject2.SetActive(false);
	}

	public void ShowLeaderboard () {
		PlayGamesManager.instance.ShowLeaderboard ();
	}

	public void ShowAcv () {
		PlayGamesManager.instance.ShowAcv ();
	}

	public IEnumerator Splash () {
		yield return new WaitForSeconds (2f);
		SceneManager.LoadScene ("gameplay");
	}

	public void ShowAdToMenu () {
		PlayerPrefs.SetString ("AdTo", "menu");
		SceneManager.LoadScene ("SDK");
		// The banner is removed in the same frame, since LoadScene completes later.
		StartApp.StartAppWrapper.removeBanner(StartApp.StartAppWrapper.BannerPosition.BOTTOM);
	}

	public void ShowAdRestart () {
		PlayerPrefs.SetString ("AdTo", "gameplay");
		SceneManager.LoadScene ("SDK");
		StartApp.StartAppWrapper.removeBanner(StartApp.StartAppWrapper.BannerPosition.BOTTOM);
	}

}
