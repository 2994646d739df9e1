// Stand-in for the Google VR SDK (Cardboard), a device and renderer: plain members, with no head
// tracking, stereo rendering, gaze input or sound.
using UnityEngine;

public class GvrViewer : MonoBehaviour {
	public bool VRModeEnabled = true;
}

public class GvrHead : MonoBehaviour {
	public bool trackRotation = true;
}

public class GvrAudioSource : MonoBehaviour {
	public void PlayOneShot (AudioClip clip, float volume) {
	}
}

public class GazeInputModule : UnityEngine.EventSystems.BaseInputModule {
}
