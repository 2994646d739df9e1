/*
 * Runs a match: tracks score, enemy count, wave and player health, refreshes the HUD texts each
 * frame, and spawns enemy waves and asteroid fields inside a cube of side radius around its own
 * position. Other scripts reach it through the instance property and change enemyTotal, score and
 * dead directly. When enemyTotal reaches zero, Update spawns the next wave from the current level,
 * and the level rises as score passes the next entry's scoreToUnlock. The best score is kept in
 * PlayerPrefs under "highscore".
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	private static GameManager _instance;
	public bool isMenu;
	public bool proVersion;
	public Text waveTxt;
	public Text scoreTxt;
	public Text enemyTxt;
	public Text healthTxt;
	public Text scoreEndTxt;
	public Text highscoreEndTxt;
	public Text warningTxt;
	public GvrAudioSource audio;
	public AudioClip waveSfx;

	[HideInInspector]
	public int enemyTotal;
	[HideInInspector]
	public int score;
	[HideInInspector]
	public bool dead;
	public float playerHealth = 100;
	public float radius = 50f;
	public List<LevelList> levelList = new List<LevelList>();
	public List<RandomMap> randomMap = new List<RandomMap> ();

	int currentLevel;
	float startHealth;
	int wave;
	[HideInInspector]
	public int highscore;
	public SettingManager SM;
	[HideInInspector]
	public CallAdManager VRAds;
	public GazeInputModule gazeInput;

	[System.Serializable]
	public class LevelList
	{
		public GameObject[] enemy;
		public int scoreToUnlock;
		public int enemyMax;
		public int itemMax;
	}

	[System.Serializable]
	public class RandomMap
	{
		public GameObject MapObjectPrefab; // An Prefab to Randomize
		public int MinQuantity = 0; // The minimum quantity to spawn
		public int MaxQuantity = 0; // The max quantity to spawn
	}

	/// <summary>
	/// Finds the scene's GameManager on first use and caches it, and returns null if there is none.
	/// </summary>
	public static GameManager instance {
		get {
			
			if(_instance == null) {
				_instance = FindObjectOfType<GameManager>();
			}
			
			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		// The starting value is the base for the HUD percentage.
		startHealth = playerHealth;
		LoadHighscore ();
		SpawnEnemy ();
		SpawnAsteroid ();
	}
	
	// Update is called once per frame
	void Update () {
		// Rises at most one level per frame, and the Count-1 guard keeps the lookahead inside the
		// list.
		if (currentLevel < levelList.Count-1 && score >= levelList [currentLevel + 1].scoreToUnlock) {
			currentLevel++;
		}
		if (enemyTotal <= 0) {
			SpawnEnemy();
		}
		// For example, 20 of 100 shows 20% and, being at most 25, uses the warning colour.
		int health = Mathf.RoundToInt((playerHealth / startHealth) * 100);
		if (health <= 25) {
			healthTxt.color = new Color(255f/255f, 207f/255f, 121f/255f, 255f/255f);
		}
		else{
			healthTxt.color = new Color(135f/255f, 255f/255f, 197f/255f, 255f/255f);
		}
		waveTxt.text = "WAVE " + wave;
		scoreTxt.text = "SCORE : " + score;
		healthTxt.text = health + "%";
		enemyTxt.text = enemyTotal + "";
	}

	/// <summary>
	/// While enemyTotal stays at zero, Update calls this every frame, and in a menu scene it does
	/// nothing.
	/// </summary>
	void SpawnEnemy () {
		if (isMenu == false) {
			audio.PlayOneShot (waveSfx, .7f);
			wave++;
			// Set to the full wave before spawning, and each ship's death lowers it by one.
			enemyTotal = levelList [currentLevel].enemyMax;
			for (int i = 0; i < levelList[currentLevel].enemyMax; i++) {
				int index = Random.Range (0, levelList [currentLevel].enemy.Length);
				Vector3 pos;
				float radiusEnemy = levelList [currentLevel].enemy [index].GetComponent<UnitySteer.Behaviors.AutonomousVehicle> ().Radius;
				// Draws random points in the cube, half-extent radius/2, until a sphere of the
				// enemy's Radius there touches no collider.
				while (true) {
					pos = new Vector3(transform.position.x + Random.Range(-radius/2, radius/2), transform.position.y + Random.Range(-radius/2, radius/2), transform.position.z + Random.Range(-radius/2, radius/2));
					bool collided = Physics.CheckSphere(pos, radiusEnemy);
					if (!collided)
						break;
				}
				GameObject tempObj = Instantiate(levelList[currentLevel].enemy [index], pos, Quaternion.EulerAngles(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)))) as GameObject;
				tempObj.SetActive(true);
			}
		}
	}

	void SpawnAsteroid () {
		for (int i = 0; i < randomMap.Count; i++) {
			// The +1 makes MaxQuantity reachable with the int overload: Min 2 and Max 5 give 2 to
			// 5 copies.
			for (int j = 0, count = Random.Range (randomMap [i].MinQuantity, randomMap [i].MaxQuantity + 1); j < count; j++) {
				Vector3 pos;
				float radiusObject = randomMap [i].MapObjectPrefab.GetComponent<UnitySteer.Behaviors.DetectableObject> ().Radius;
				while (true) {
					pos = new Vector3(transform.position.x + Random.Range(-radius/2, radius/2), transform.position.y + Random.Range(-radius/2, radius/2), transform.position.z + Random.Range(-radius/2, radius/2));
					// Doubled radius leaves extra clearance between asteroids.
					bool collided = Physics.CheckSphere(pos, radiusObject * 2);
					if (!collided)
						break;
				}
				GameObject tempObj = Instantiate(randomMap[i].MapObjectPrefab, pos, Quaternion.EulerAngles(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)))) as GameObject;
				// Only the first four copies of each entry are pushed, and they need a Rigidbody.
				// Each component falls in 25 to 69.
				if (j < 4) {
					tempObj.GetComponent<Rigidbody> ().AddForce (new Vector3 (Random.Range (25, 70), Random.Range (25, 70), Random.Range (25, 70)));
					tempObj.GetComponent<Rigidbody> ().AddTorque (new Vector3 (Random.Range (25, 70), Random.Range (25, 70), Random.Range (25, 70)));
				}
			}
		}
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube (transform.position, new Vector3 (radius, radius, radius));
	}

	/// <summary>
	/// Writes only when beaten, so highscore must have been loaded first.
	/// </summary>
	public void SaveHighscore () {
		if (highscore < score) {
			PlayerPrefs.SetInt("highscore", score);
			highscore = score;
		}
	}

	public void LoadHighscore () {
		// A missing key falls back to the current score, which is 0 at Start.
		highscore = PlayerPrefs.GetInt ("highscore", score);
		highscoreEndTxt.text = "HIGHSCORE : " + highscore;
	}
}
