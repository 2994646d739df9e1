using UnityEngine;

public class FollowObject : MonoBehaviour {
    public GameObject go;
    public Vector3 offset;
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // The offset is in world space, so it does not turn when go rotates.
        transform.position = go.transform.position + offset;    
	}
}
