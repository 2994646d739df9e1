/*
 * Drives the game frame by frame at a fixed 60 Hz step and checks scene names, UI text and
 * colours, PlayerPrefs and the state recorded by the PlayGamesPlatform and StartAppWrapper objects
 * the tests read. The helpers build on one another. Load resets the static state and loads a
 * scene, Gameplay adds one frame before reading GameManager.instance, and Ship then strips that
 * scene down to a single enemy. Every test begins through one of these helpers, so no state
 * carries over from an earlier test.
 */
using System.Linq;
using AirpushSDK;
using CnControls;
using GooglePlayGames;
using StartApp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using UnitySteer.Behaviors;
using Xunit;

// The engine's state is static: the tests run one at a time, each from a freshly loaded scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// One 60 Hz frame. Run turns seconds into a count of these frames.
	/// </summary>
	const float Step = 1f / 60;
	/// <summary>
	/// These are compared for exact Color equality with the HUD and marker colours, so each
	/// component must match what the game assigns.
	/// </summary>
	static readonly Color Warning = new Color(1, 207f / 255, 121f / 255, 1), Normal = new Color(135f / 255, 1, 197f / 255, 1);

	/// <summary>Ends everything that runs, empties PlayerPrefs and the services, and loads the scene.</summary>
	static void Load (string scene, bool canSignIn = false) {
		Scenes.Register();
		// Only root objects are taken. Their children go with them. Deactivating first keeps their
		// scripts from running during the frame before Unity's deferred Destroy takes effect.
		foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) {
			t.gameObject.SetActive(false);
			Object.Destroy(t.gameObject);
		}
		// Clearing here keeps highscore, Joystick, Vrmode, AdTo and achievement flags from leaking
		// out of an earlier test.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		// A fresh platform drops earlier scores, achievements and sign-in state. canSignIn decides
		// whether sign-in succeeds, and it is false unless a test asks for it.
		PlayGamesPlatform.Instance = new PlayGamesPlatform { canSignIn = canSignIn };
		StartAppWrapper.calls.Clear();
		SceneManager.LoadScene(scene);
		// The asserts that follow rely on this frame to see the newly loaded scene.
		Engine.Frame(Step);
	}

	static void Run (float seconds) {
		// Rounding absorbs float error in the product. Run(0.3f) gives 18 frames, Run(1.9f) gives
		// 114 and Run(2 * Step) gives 2.
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) Engine.Frame(Step);
	}

	static string Scene => SceneManager.GetActiveScene().name;

	/// <summary>
	/// First throws when no object has the name. When several share it, whichever is found first is
	/// used.
	/// </summary>
	static T Get<T> (string name) where T : Object => Object.FindObjectsOfType<T>().First(o => o.name == name);

	static GameManager Gameplay () {
		Load("gameplay");
		// The second frame is needed before GameManager.instance is read.
		Engine.Frame(Step);
		return GameManager.instance;
	}

	/// <summary>Gameplay with its ships and asteroids removed and one ship at z on the player's axis, facing lookAtZ.</summary>
	static AIScript2 Ship (float z, float lookAtZ) {
		var gm = Gameplay();
		// Every collider not tagged Player goes, so the placed ship is the only enemy and nothing
		// else stops bullets. The next frame lets the deferred destroys finish.
		foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.tag != "Player")) Object.Destroy(c.gameObject);
		Engine.Frame(Step);
		// Spawns the first level's first enemy on the z axis.
		var ship = (GameObject)Object.Instantiate(gm.levelList[0].enemy[0], new Vector3(0, 0, z), Quaternion.identity);
		// Ship(10, 0) faces the origin. Ship(10, 20) and Ship(30, 40) face away from it.
		ship.transform.LookAt(new Vector3(0, 0, lookAtZ));
		ship.SetActive(true);
		Engine.Frame(Step);
		return ship.GetComponent<AIScript2>();
	}

	static int Bullets => Object.FindObjectsOfType<Bullet>().Length;

	[Fact]
	public void SplashOpensGameplayAfterTwoSeconds () {
		Load("splash");
		// The switch must fall between frame 114 and frame 126.
		Run(1.9f);
		Assert.Equal("splash", Scene);
		Run(0.2f);
		Assert.Equal("gameplay", Scene);
	}

	[Fact]
	public void WavesSpawnTheLevelsEnemiesClearOfOthersAndRenewWhenAllHaveDied () {
		Load("gameplay");
		var gm = GameManager.instance;
		// With radius 6, each spawn coordinate must lie in [-3, 3]. Clearing randomMap keeps
		// asteroids out of the spawn frame.
		gm.radius = 6;
		gm.randomMap.Clear();
		Engine.Frame(Step);
		var ships = Object.FindObjectsOfType<AIScript2>();
		Assert.Equal(gm.levelList[0].enemyMax, ships.Length);
		foreach (var ship in ships) {
			var p = ship.transform.position;
			Assert.All(new[] { p.x, p.y, p.z }, v => Assert.InRange(v, -gm.radius / 2, gm.radius / 2));
			float radius = ship.GetComponent<AutonomousVehicle>().Radius;
			Assert.All(Object.FindObjectsOfType<Collider>().Where(c => c.gameObject != ship.gameObject), c => Assert.True(Vector3.Distance(c.transform.position, p) >= c.radius + radius));
		}
		Assert.Equal(("WAVE 1", "3"), (gm.waveTxt.text, gm.enemyTxt.text));
		// Killing every ship empties the wave. Two frames let them die and the next wave spawn.
		foreach (var ship in ships) ship.health = 0;
		Run(2 * Step);
		Assert.Equal(gm.levelList[0].enemyMax, Object.FindObjectsOfType<AIScript2>().Length);
		Assert.Equal("WAVE 2", gm.waveTxt.text);

		// After the menu loads, no ships may remain.
		Load("menu");
		Run(2 * Step);
		Assert.Empty(Object.FindObjectsOfType<AIScript2>());
	}

	[Fact]
	public void TheNextWaveTakesTheUnlockedLevelsEnemies () {
		var gm = Gameplay();
		// Reaching level 1's unlock score makes the next wave use levelList[1].
		gm.score = gm.levelList[1].scoreToUnlock;
		foreach (var ship in Object.FindObjectsOfType<AIScript2>()) ship.health = 0;
		Run(2 * Step);
		var ships = Object.FindObjectsOfType<AIScript2>();
		Assert.Equal(gm.levelList[1].enemyMax, ships.Length);
		// Unity names instances as the prefab name plus "(Clone)".
		Assert.All(ships, s => Assert.Equal(gm.levelList[1].enemy[0].name + "(Clone)", s.name));
	}

	[Fact]
	public void AsteroidsSpawnWithinTheirQuantityAndTheFirstFourArePushed () {
		var map = Gameplay().randomMap[0];
		var rocks = Object.FindObjectsOfType<Rigidbody>();
		Assert.InRange(rocks.Length, map.MinQuantity, map.MaxQuantity);
		// The first four rocks found need a positive x velocity, and the rest must have none.
		Assert.All(rocks.Take(4), r => Assert.True(r.velocity.x > 0));
		Assert.All(rocks.Skip(4), r => Assert.Equal(0, r.velocity.x));
	}

	[Fact]
	public void HudShowsScoreAndHealthInTheWarningColourAtAQuarter () {
		var gm = Gameplay();
		gm.score = 7;
		// 25 is the boundary: 25 shows Warning and 26 shows Normal.
		gm.playerHealth = 25;
		Engine.Frame(Step);
		Assert.Equal(("SCORE : 7", "25%", Warning), (gm.scoreTxt.text, gm.healthTxt.text, gm.healthTxt.color));
		gm.playerHealth = 26;
		Engine.Frame(Step);
		Assert.Equal(("26%", Normal), (gm.healthTxt.text, gm.healthTxt.color));
	}

	[Fact]
	public void OnlyABetterScoreIsSavedAndLoadHighscoreShowsIt () {
		var gm = Gameplay();
		gm.score = 120;
		gm.SaveHighscore();
		// A lower score after 120 must leave 120 stored. LoadHighscore then shows whatever is
		// stored, here 90, even though it is lower.
		gm.score = 50;
		gm.SaveHighscore();
		Assert.Equal(120, PlayerPrefs.GetInt("highscore"));
		PlayerPrefs.SetInt("highscore", 90);
		gm.LoadHighscore();
		Assert.Equal("HIGHSCORE : 90", gm.highscoreEndTxt.text);
	}

	[Fact]
	public void ShipsFireTwoBulletsEachDelayOnlyAtANearLivePlayerAhead () {
		Ship(10, 0);
		// Facing the origin from z = 10, 18 frames give one pair of bullets and 24 frames give a
		// second pair.
		Run(0.3f);
		Assert.Equal(2, Bullets);
		Run(0.1f);
		Assert.Equal(4, Bullets);

		var wrapped = Ship(-10, 0).transform;
		// A ship behind the player, nudged off the axis and turned 1 degree, must still fire.
		wrapped.position = new Vector3(0.1f, 0, -10);
		wrapped.Rotate(0, 1, 0);
		Run(0.3f);
		Assert.Equal(2, Bullets);

		// Three cases must not fire: too far away at z = 30, facing away, or the player dead.
		foreach (var (position, lookAt, dead) in new[] { (30, 0, false), (10, 20, false), (10, 0, true) }) {
			Ship(position, lookAt);
			GameManager.instance.dead = dead;
			Run(0.5f);
			Assert.Equal(0, Bullets);
		}
	}

	[Fact]
	public void ShipsLoseHealthToBulletsAndContactsAndDieOnce () {
		var ship = Ship(30, 40);
		var gm = GameManager.instance;
		var marker = ship.marker.GetComponent<SpriteRenderer>();
		// A bullet spawned inside the ship hits it within one frame. The hit leaves 18 health with
		// the Warning marker and destroys the bullet, which then compares equal to null through
		// Unity's overloaded ==.
		var bullet = Object.Instantiate(ship.bullet, ship.transform.position, Quaternion.identity);
		Engine.Frame(Step);
		Assert.Equal((18f, Warning), (ship.health, marker.color));
		Assert.True(bullet == null);
		Run(0.1f);
		Object.Instantiate(ship.bullet, ship.transform.position, Quaternion.identity);
		Run(0.1f);
		Assert.Equal((16f, Warning), (ship.health, marker.color));
		// The marker returns to Normal 0.1 s after the last hit.
		Run(0.1f);
		Assert.Equal(Normal, marker.color);

		Object.Instantiate(gm.randomMap[0].MapObjectPrefab, new Vector3(), Quaternion.identity);
		// Contact with an asteroid at the origin drops health to 10.
		ship.transform.position = new Vector3();
		Engine.Frame(Step);
		Assert.Equal(10, ship.health);

		// Totals are taken before death because both change on it. ship.score can still be read
		// after Destroy because the managed object lives on.
		var (total, score) = (gm.enemyTotal, gm.score);
		ship.health = 0;
		Run(2 * Step);
		Assert.True(ship == null);
		Assert.Equal((total - 1, score + ship.score), (gm.enemyTotal, gm.score));
		// The death must leave exactly one explosion.
		Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Explosion(Clone)");
	}

	[Fact]
	public void ShipsAlwaysPursueWithWanderOrEvasionAndOnlyWanderOnceThePlayerIsDead () {
		var ship = Ship(30, 40);
		var (wander, evasion, pursuit) = (ship.GetComponent<SteerForWander>(), ship.GetComponent<SteerForCharacterEvasion>(), ship.GetComponent<SteerForPursuit>());
		bool wandered = false, evaded = false;
		// Over 40 frames, pursuit stays on, wander and evasion are never on together, and each is
		// seen at least once.
		for (int i = 0; i < 40; i++) {
			Engine.Frame(Step);
			Assert.True(pursuit.enabled && !(wander.enabled && evasion.enabled));
			wandered |= wander.enabled;
			evaded |= evasion.enabled;
		}
		Assert.True(wandered && evaded);
		// Once the player is dead, only wander may remain enabled.
		GameManager.instance.dead = true;
		Run(0.1f);
		Assert.Equal((true, false, false), (wander.enabled, evasion.enabled, pursuit.enabled));
	}

	[Fact]
	public void BulletsFlyForwardThroughThePlayerAndStopAtOtherTriggers () {
		var ship = Ship(30, 40);
		// A 90-degree yaw points the bullet along +x, so after 0.5 s x must equal -5 + speed * 0.5
		// to two decimals.
		var bullet = ((GameObject)Object.Instantiate(ship.bullet, new Vector3(-5, 0, 0), Quaternion.Euler(0, 90, 0))).GetComponent<Bullet>();
		Run(0.5f);
		Assert.Equal(-5 + bullet.speed * 0.5f, bullet.transform.position.x, 2);
		// An asteroid placed on the bullet must end it within one frame.
		Object.Instantiate(GameManager.instance.randomMap[0].MapObjectPrefab, bullet.transform.position, Quaternion.identity);
		Engine.Frame(Step);
		Assert.True(bullet == null);
	}

	[Fact]
	public void MenuButtonsOpenScenesShowPanelsAndGoThroughTheAdScene () {
		Gameplay();
		Get<MenuScript>("Start").StartGame();
		Assert.False(Get<Canvas>("StartCanvas").enabled);
		var old = GameManager.instance;
		// Restart must replace the GameManager. After two frames, the old one compares equal to
		// null.
		Get<MenuScript>("Restart").Restart();
		Run(2 * Step);
		Assert.True(old == null && GameManager.instance != null);
		// The ad path stores its target scene under AdTo, opens SDK and removes the bottom banner.
		Get<MenuScript>("ShowAdToMenu").ShowAdToMenu();
		Engine.Frame(Step);
		Assert.Equal(("SDK", "menu"), (Scene, PlayerPrefs.GetString("AdTo")));
		Assert.Contains("removeBanner BOTTOM", StartAppWrapper.calls);

		Load("menu");
		var panels = Get<MenuScript>("Panels");
		panels.ShowUI();
		panels.ShowUI2();
		Assert.True(panels.hideShowObject.activeSelf && panels.hideShowObject2.activeSelf);
		panels.HideUI();
		panels.HideUI2();
		Assert.False(panels.hideShowObject.activeSelf || panels.hideShowObject2.activeSelf);
		// OpenScene must restore timeScale to 1 even from a pause.
		Time.timeScale = 0;
		Get<MenuScript>("Play").OpenScene();
		Engine.Frame(Step);
		Assert.Equal(("gameplay", 1f), (Scene, Time.timeScale));
		Get<MenuScript>("Start").Quit();
		// Engine.Frame returns false once Quit has been called.
		Assert.False(Engine.Frame(Step));
	}

	[Fact]
	public void TheAdSceneReturnsToTheStoredSceneWhenTheAdClosesOrFails () {
		Gameplay();
		Get<MenuScript>("ShowAdRestart").ShowAdRestart();
		Run(3 * Step);
		Assert.Equal("gameplay", Scene);

		Load("SDK");
		PlayerPrefs.SetString("AdTo", "menu");
		// After the error and one frame, the scene must be the one stored under AdTo.
		Get<AdListenerManager>("DemoAdShow").OnErrorOccurred();
		Get<DemoAdShow>("DemoAdShow").enabled = false;
		Engine.Frame(Step);
		Assert.Equal("menu", Scene);
	}

	[Fact]
	public void SignInReplaysFlaggedAchievementsAndShowsTheSplashAdEitherWayAndOnlyASignedInPlayerReports () {
		foreach (var canSignIn in new[] { true, false }) {
			Load("splash", canSignIn);
			// The flag is set before the sign-in frame, so a successful sign-in reports it to the
			// platform.
			PlayerPrefs.SetInt(GPGlib.achievement_fighter_pilot, 1);
			Engine.Frame(Step);
			var (pg, platform) = (PlayGamesManager.instance, PlayGamesPlatform.Instance);
			Assert.Equal((canSignIn, canSignIn), (pg.login, platform.achievements.ContainsKey(GPGlib.achievement_fighter_pilot)));
			Assert.Contains("showSplash", StartAppWrapper.calls);
			pg.UnlockAchievement(GPGlib.achievement_space_guardian);
			// Unknown ids must store nothing. Known ids are stored even when the player is signed
			// out, but only reported when signed in.
			pg.UnlockAchievement("unknown");
			pg.UpdateLeaderboard(50);
			Assert.Equal((1, 0), (PlayerPrefs.GetInt(GPGlib.achievement_space_guardian), PlayerPrefs.GetInt("unknown")));
			Assert.Equal((canSignIn, canSignIn), (platform.achievements.ContainsKey(GPGlib.achievement_space_guardian), platform.scores.ContainsKey(GPGlib.leaderboard_highscore)));
		}
	}

	[Fact]
	public void LeaderboardAndAchievementButtonsSignInFirstAndReportTheSavedHighscore () {
		foreach (var signedIn in new[] { true, false }) {
			Load("splash", signedIn);
			Engine.Frame(Step);
			SceneManager.LoadScene("menu");
			Run(2 * Step);
			var gm = GameManager.instance;
			gm.score = 120;
			gm.SaveHighscore();
			var platform = PlayGamesPlatform.Instance;
			// Enabling sign-in here lets ShowLeaderboard sign in even when the splash did not, and
			// it must still report the saved 120.
			platform.canSignIn = true;
			Get<MenuScript>("Leaderboard").ShowLeaderboard();
			Assert.Equal((120, GPGlib.leaderboard_highscore), (platform.scores[GPGlib.leaderboard_highscore], platform.shown));
			Engine.Frame(Step);
			Assert.True(PlayGamesManager.instance.login);
			((LocalUser)platform.localUser).SetAuthenticated(signedIn);
			Get<MenuScript>("Achievements").ShowAcv();
			Assert.Equal("achievements", platform.shown);
		}
	}

	[Fact]
	public void TheJoystickTurnsThePlayerInsteadOfHeadTracking () {
		// The axis is set once. Load does not reset CnInputManager.axes, so it holds for both
		// loads.
		CnInputManager.axes["Horizontal"] = 1;
		foreach (var joystick in new[] { 1, 0 }) {
			Load("gameplay");
			PlayerPrefs.SetInt("Joystick", joystick);
			Run(2 * Step);
			var player = Get<Transform>("Player");
			Assert.Equal(joystick == 0, player.GetComponent<GvrHead>().trackRotation);
			// With the joystick, two frames at axis 1 turn the player to 4 degrees. Without it,
			// the player stays at 0 and head tracking is on.
			Assert.Equal(joystick == 1 ? 4 : 0, player.eulerAngles.y, 3);
		}
	}

	[Fact]
	public void VrModeIsOnOnlyForAStoredOne () {
		foreach (var mode in new[] { 1, 2 }) {
			Load("gameplay");
			PlayerPrefs.SetInt("Vrmode", mode);
			Engine.Frame(Step);
			// Only the value 1 enables VR mode.
			Assert.Equal(mode == 1, Get<GvrViewer>("GvrViewerMain").VRModeEnabled);
		}
	}

	[Fact]
	public void FpsCounterShowsTheRateInItsColourOrNothing () {
		foreach (var (rate, color) in new[] { (60, Color.green), (40, Color.yellow), (20, Color.red) }) {
			Load("gameplay");
			// rate frames of 1/rate seconds make one simulated second, so 60 reads "60.00 FPS".
			for (int i = 0; i < rate; i++) Engine.Frame(1f / rate);
			var text = Get<FPSvr>("Player").text;
			Assert.Equal((rate + ".00 FPS", color), (text.text, text.color));
		}
		// With show off, the FPS text must be emptied.
		Get<FPSvr>("Player").show = false;
		Engine.Frame(Step);
		Assert.Equal("", Get<Text>("FPS").text);
	}

	[Fact]
	public void TheHudFollowsThePlayerAndThePlanetTurns () {
		Gameplay();
		var hud = Get<FollowObject>("HUD");
		hud.go.transform.position = new Vector3(3, 4, 5);
		Engine.Frame(Step);
		// The HUD must sit at its target's position plus offset, to four decimals.
		Assert.Equal(0, Vector3.Distance(hud.go.transform.position + hud.offset, hud.transform.position), 4);
		var planet = Get<Transform>("Planet");
		float y = planet.eulerAngles.y;
		Run(1);
		// After one second, y has grown by rotationSpeed.y. The check assumes eulerAngles does not
		// wrap past 360 in that time.
		Assert.Equal(y + planet.GetComponent<PlanetRotation>().rotationSpeed.y, planet.eulerAngles.y, 2);
	}
}
