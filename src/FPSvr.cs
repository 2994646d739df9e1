/*
 * Shows an averaged frame rate in a UI Text while show is set and blanks it otherwise, counting
 * frames and unscaled time until over half a second passes, then writing, colouring and resetting.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSvr : MonoBehaviour {
	
	private const int targetFPS = 60;
	private const float updateInterval = 0.5F;
	
	public Text text;
	public bool show;
	
	private int framesCount = 0;
	private float framesTime = 0;
	
	void Start () {
		if (text == null) {
			text = GetComponent<Text>();
		}
	}
	
	void Update () {
		
		if (show)
		{
			framesCount++;
			framesTime += Time.unscaledDeltaTime;

			if (framesTime > updateInterval) {
				
				if (text != null){
					// For example, 31 frames over 0.51 s gives "60.78 FPS" in green.
					float fps = framesCount / framesTime;
					text.text = string.Format("{0:F2} FPS", fps);
					text.color = (fps > 55F) ? Color.green : ((fps > 30F) ? Color.yellow : Color.red);
				}
				
				framesCount = 0;
				framesTime = 0;
			}
		} 
		else if (text != null) {
			text.text = string.Empty;
		}
	}
}
