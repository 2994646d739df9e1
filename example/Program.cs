// Starts the game as Unity's player would: loads "splash" and runs frames of 1/60 s for the seconds
// given (10 by default), printing each scene that loads and, once a second, the HUD.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene("splash");
float span = args.Length > 0 ? float.Parse(args[0]) : 10;
string scene = null;
for (int frame = 1; frame <= span * 60 && Engine.Frame(1f / 60); frame++) {
	if (scene != SceneManager.GetActiveScene().name) {
		scene = SceneManager.GetActiveScene().name;
		Console.WriteLine($"{frame / 60f:F2} s: scene {scene}");
	}
	var gm = GameManager.instance;
	if (frame % 60 == 0 && gm != null) {
		Console.WriteLine($"{frame / 60} s: {gm.waveTxt.text}, {gm.scoreTxt.text}, health {gm.healthTxt.text}, enemies {gm.enemyTxt.text}");
	}
}
