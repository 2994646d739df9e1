/*
 * Drives one enemy ship. Each frame it aims a detector and a marker at the player and sets a fire
 * flag when the player is close and roughly ahead, and the Fire coroutine spawns bullet pairs
 * while that flag holds. RandomState switches UnitySteer behaviours at random, each held for its
 * own delay. Health falls on bullet triggers and on asteroid or player collisions, and at zero
 * Dead spawns an explosion, updates GameManager's enemy count and score, and destroys the ship.
 */
using UnityEngine;
using System.Collections;

public class AIScript2 : MonoBehaviour {

 	public int score = 5;
	public float health = 20;
	public float distRotation = 15f;
	public float distance = 20f;
	public float fireDelay = 0.35f;
	public float damage = 2;
	public float bulletSpeed = 50;
	public float wanderDelay;
	public float pursuitDelay;
	public float evasionDelay;
	public Transform player;
	public Transform rotationDetector;
	public Transform bulletPos1;
	public Transform bulletPos2;
	public GameObject bullet;
	/// <summary>
	/// Dead picks one entry at random, so the array must hold at least one prefab.
	/// </summary>
	public GameObject[] exploisonPrfabs;
	public GameObject marker;
	float dist;
	float distRot;
	bool fire;

	GameManager GM;
	bool dead;

	// Use this for initialization
	void Start () {
		GM = GameManager.instance;
		// Writes onto the bullet object that Fire instantiates, so every copy carries this ship's
		// damage and speed instead of Bullet's own defaults.
		bullet.GetComponent<Bullet>().damage = damage;
		bullet.GetComponent<Bullet>().speed = bulletSpeed;
		marker.GetComponent<SpriteRenderer>().color = new Color(135f / 255f, 255f / 255f, 197f / 255f, 255f / 255f);
		// Started by name so that StopCoroutine with the same string can end them later.
		StartCoroutine ("Fire");
		StartCoroutine ("RandomState");
	}
	
	// Update is called once per frame
	void Update () {
		if (health <= 0) {
			Dead();
		}
		marker.transform.LookAt (player);
		rotationDetector.transform.LookAt (player.position);
		// Angle between the ship's rotation and the detector's, in degrees. Firing needs it at most
		// distRotation (15 by default) and the player within distance.
		distRot = Quaternion.Angle (transform.rotation, rotationDetector.rotation);
		dist = Vector3.Distance (transform.position, player.position);
		if (dist <= distance && distRot <= distRotation && GM.dead == false) {
			bulletPos1.rotation = rotationDetector.transform.rotation;
			bulletPos2.rotation = rotationDetector.transform.rotation;
			fire = true;
		}
		else{
			fire = false;
		}

		// After the player dies each ship switches once to wander only, and RandomState stops so that
		// it stays so; the local dead flag keeps this from repeating.
		if (GM.dead == true && dead == false) {
			UnitySteer.Behaviors.SteerForWander	SFW = GetComponent<UnitySteer.Behaviors.SteerForWander>();
			UnitySteer.Behaviors.SteerForCharacterEvasion SFE = GetComponent<UnitySteer.Behaviors.SteerForCharacterEvasion>();
			UnitySteer.Behaviors.SteerForPursuit SFP = GetComponent<UnitySteer.Behaviors.SteerForPursuit>();
			SFW.enabled = true;
			SFE.enabled = false;
			SFP.enabled = false;
			StopCoroutine ("RandomState");
			dead = true;
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.tag == "Bullet") {
			Damaged(col);
		}
	}

	void OnCollisionEnter (Collision col){
		if (col.gameObject.tag == "Asteroid" || col.gameObject.tag == "Player") {
			// Costs 3 per contact start: with the default 20 health, six hits leave 2 and the
			// seventh brings it to -1.
			health-=3;
		}
	}

	void Damaged (Collider col) {
		// Stopping before restarting makes each hit show the hit colour for a full 0.15 s from the
		// latest hit, not the first.
		StopCoroutine("MarkerEffect");
		StartCoroutine ("MarkerEffect");
		// The trigger must carry a Bullet component, since its damage is read here.
		health -= col.gameObject.GetComponent<Bullet>().damage;
		Destroy(col.gameObject);
	}

	IEnumerator MarkerEffect () {
		marker.GetComponent<SpriteRenderer>().color = new Color(255f / 255f, 207f / 255f, 121f / 255f, 255f/ 255f);
		yield return new WaitForSeconds (.15f);
		marker.GetComponent<SpriteRenderer>().color = new Color(135f / 255f, 255f / 255f, 197f / 255f, 255f / 255f);
	}
	/// <summary>
	/// The flag is checked again only after each fireDelay wait, so with 0.35 s one pair leaves
	/// about 2.86 times a second.
	/// </summary>
	IEnumerator Fire () {
		while (true) {
			while (fire) {
				Instantiate(bullet, bulletPos1.transform.position, bulletPos1.rotation);
				Instantiate(bullet, bulletPos2.transform.position, bulletPos1.rotation);
				yield return new WaitForSeconds (fireDelay);
			}	
			yield return new WaitForEndOfFrame();
		}
	}

	void Dead ()
	{
		GameObject tempObj = Instantiate(exploisonPrfabs[Random.Range(0, exploisonPrfabs.Length)], transform.position, transform.rotation) as GameObject;
		tempObj.SetActive(true);
		// Reaching zero makes GameManager's Update spawn the next wave.
		GM.enemyTotal--;
		GM.score+=score;
		Destroy(gameObject);
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so state is 0, 1 or 2. Pursuit is on in
	/// every state, and the same state can be drawn twice in a row.
	/// </summary>
	IEnumerator RandomState () {
		UnitySteer.Behaviors.SteerForWander	SFW = GetComponent<UnitySteer.Behaviors.SteerForWander>();
		UnitySteer.Behaviors.SteerForCharacterEvasion SFE = GetComponent<UnitySteer.Behaviors.SteerForCharacterEvasion>();
		UnitySteer.Behaviors.SteerForPursuit SFP = GetComponent<UnitySteer.Behaviors.SteerForPursuit>();

		SFW.enabled = false;
		SFE.enabled = false;
		SFP.enabled = false;

		while (true) {
			int state = Random.Range(0, 3);
			if (state == 0) {
				SFW.enabled = true;
				SFE.enabled = false;
				SFP.enabled = true;
				yield return new WaitForSeconds(wanderDelay);
			}

			else if (state == 1) {
				SFW.enabled = false;
				SFE.enabled = true;
				SFP.enabled = true;
				yield return new WaitForSeconds(evasionDelay);
			}

			else if (state == 2) {
				SFW.enabled = false;
				SFE.enabled = false;
				SFP.enabled = true;
				yield return new WaitForSeconds(pursuitDelay);
			}
		}

	}
}
