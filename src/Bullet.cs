using UnityEngine;

/// <summary>
/// Flies forward at speed units per second. Passes through Player and Enemy triggers and is removed
/// by any other trigger.
/// </summary>
public class Bullet : MonoBehaviour {

	public float speed = 50;
	public float damage = 3f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}

	void OnTriggerEnter (Collider col){
		if (col.tag != "Player" && col.tag != "Enemy") {
			Destroy (gameObject);
		}
	}


}
