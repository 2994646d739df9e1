/*
 * Keeps one object alive across scenes that signs in to Google Play Games at Start, mirrors the
 * sign-in state in login, reports scores and achievements, and opens the leaderboard and
 * achievement screens. Each unlocked achievement is also flagged in PlayerPrefs under its id, so
 * LoadAcv can report it again after a later successful sign-in. Other scripts reach it through the
 * instance property.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayGamesManager : MonoBehaviour {
	private static PlayGamesManager _instance;
	[HideInInspector]public bool login;

	[HideInInspector]private string leaderboard_id = GPGlib.leaderboard_highscore;
	[HideInInspector]public string one_aid = GPGlib.achievement_proffesional_pilot;
	[HideInInspector]public string two_aid = GPGlib.achievement_beginner_pilot;
	[HideInInspector]public string three_aid = GPGlib.achievement_fighter_pilot;
	[HideInInspector]public string four_aid = GPGlib.achievement_newbie_pilot;
	[HideInInspector]public string five_aid = GPGlib.achievement_space_guardian;
	
	public static PlayGamesManager instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<PlayGamesManager>();
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Set in Awake so the object already survives scene loads before Start runs.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Start() {
		PlayGamesPlatform.Activate();
		
		DontDestroyOnLoad(this.gameObject);


		Social.localUser.Authenticate((bool success) => {
			login = success;
			if(success){
				LoadAcv();
			}
			// Loads an ad after sign-in whether or not it succeeded, and needs an AdController on
			// the main camera.
			Camera.main.GetComponent<AdController>().LoadAd();
		});
	}

	void Update(){
		if (Social.localUser.authenticated) {
			// Replaces the value set by the Start callback with the live state every frame.
			login = true;
		}
		else login = false;
	}

	public void UnlockAchievement( string id )
	{
		if( Social.localUser.authenticated )
		{
			// The result is ignored, and when not signed in the unlock is only stored locally
			// below.
			Social.ReportProgress (id, 100.0, (bool success) => {
				
			});
		}
		// Only the five known ids are stored, and any other id is just reported.
		if (id == one_aid) {
			PlayerPrefs.SetInt(id, 1);
		} 
		if (id == two_aid) {
			PlayerPrefs.SetInt(id, 1);
		} 
		if (id == three_aid) {
			PlayerPrefs.SetInt(id, 1);
		} 
		if (id == four_aid) {
			PlayerPrefs.SetInt(id, 1);
		} 
		if (id == five_aid) {
			PlayerPrefs.SetInt(id, 1);
		} 
	}
	private void LoadAcv(){
		// GetInt returns 0 for a missing key, so ids never unlocked are skipped.
		if (PlayerPrefs.GetInt(one_aid) == 1) {
			Social.ReportProgress (one_aid, 100.0, (bool success) => {

			});
		} 
		if (PlayerPrefs.GetInt(two_aid) == 1) {
			Social.ReportProgress (two_aid, 100.0, (bool success) => {
				
			});
		} 
		if (PlayerPrefs.GetInt(three_aid) == 1) {
			Social.ReportProgress (three_aid, 100.0, (bool success) => {
				
			});
		} 
		if (PlayerPrefs.GetInt(four_aid) == 1) {
			Social.ReportProgress (four_aid, 100.0, (bool success) => {
				
			});
		} 
		if (PlayerPrefs.GetInt(five_aid) == 1) {
			Social.ReportProgress (five_aid, 100.0, (bool success) => {
				
			});
		} 
	}

	public void UpdateLeaderboard( int score )
	{
		if( Social.localUser.authenticated )
		{
			// When not signed in, the score is dropped, not queued.
			Social.ReportScore (score, leaderboard_id, (bool success) => {
				
			});
		}
	}
	
	/// <summary>
	/// Sends the "highscore" value that GameManager saves before opening the board. When not signed
	/// in it authenticates first and opens the board whatever the result.
	/// </summary>
	public void ShowLeaderboard()
	{
		
		if( PlayGamesPlatform.Instance.IsAuthenticated() )
		{
			Social.ReportScore (PlayerPrefs.GetInt("highscore"), leaderboard_id, (bool success) => {
				
			});
			PlayGamesPlatform.Instance.ShowLeaderboardUI( leaderboard_id );
		}
		else
		{
			Social.localUser.Authenticate( (bool success) => {
				Social.ReportScore (PlayerPrefs.GetInt("highscore"), leaderboard_id, (bool reported) => {
					
				});
				PlayGamesPlatform.Instance.ShowLeaderboardUI( leaderboard_id );
			});
		}
	}

	public void ShowAcv()
	{
		// When not signed in, it authenticates and opens the screen whatever the result.
		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			Social.ShowAchievementsUI ();
		} else {
			Social.localUser.Authenticate((bool success) => {
				Social.ShowAchievementsUI ();
			});
		}
	}



}
