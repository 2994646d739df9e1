// The scenes that the scripts load, built in code with the fields that Unity's inspector sets. Prefabs
// hang under an inactive "Prefabs" object, so that only their copies run.
using AirpushSDK;
using UnityEngine;
using UnityEngine.UI;
using UnitySteer.Behaviors;

/// <summary>
/// Builds each scene's objects in code and registers the builders under the names that
/// SceneManager.LoadScene receives. Each builder runs inside Engine's load with loading set, so
/// AddComponent wakes nothing and the builder can fill every field before the scene's roots get
/// Awake and OnEnable. Make and Add are the shared helpers; Manager and Enemy build the GameManager
/// and the enemy templates that Gameplay wires together, with the templates kept under the root
/// that Prefabs makes.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The keys must match the names passed to LoadScene, such as Program's "splash" and the Play
	/// button's "gameplay"; Engine.Load indexes this table directly, so a name missing here fails
	/// the load.
	/// </summary>
	public static void Register () {
		Engine.scenes["splash"] = Splash;
		Engine.scenes["menu"] = Menu;
		Engine.scenes["gameplay"] = Gameplay;
		Engine.scenes["SDK"] = Sdk;
	}

	static void Splash () {
		// Camera.main looks for an enabled Camera on an object with this tag.
		var camera = Make("Main Camera", null, "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AdController>();
		Add<PlayGamesManager>("PlayGamesManager");
		Add<MenuScript>("splash");
	}

	static void Menu () {
		var canvas = Add<Canvas>("Menu").transform;
		// Menu uses the same builder as Gameplay, with isMenu true and a fresh inactive Prefabs
		// root for this scene's asteroid template.
		Manager(true, canvas, Prefabs());
		var options = Make("Options", canvas);
		var credits = Make("Credits", canvas);
		// Deactivated during the load, so these two and their children get no Awake or OnEnable
		// until something activates them.
		options.SetActive(false);
		credits.SetActive(false);
		Add<MenuScript>("Play", canvas).openScene = "gameplay";
		var panels = Add<MenuScript>("Panels", canvas);
		panels.hideShowObject = options;
		panels.hideShowObject2 = credits;
		Add<MenuScript>("Leaderboard", canvas);
		Add<MenuScript>("Achievements", canvas);
		Add<MenuScript>("Quit", canvas);
	}

	static void Gameplay () {
		var prefabs = Prefabs();
		var player = Make("Player", null, "Player");
		player.AddComponent<Camera>();
		// Not a trigger, so touching the asteroids or enemies sends OnCollisionEnter, while
		// touching a bullet, which is a trigger, sends OnTriggerEnter.
		player.AddComponent<Collider>().radius = 1;
		player.AddComponent<GvrHead>();
		player.AddComponent<MenuController>();
		player.AddComponent<VREnabler>().CB = Add<GvrViewer>("GvrViewerMain");
		var hud = Add<FollowObject>("HUD");
		hud.gameObject.AddComponent<Canvas>();
		hud.go = player;
		hud.offset = new Vector3(0, -1, 3);
		var fps = player.AddComponent<FPSvr>();
		fps.text = Add<Text>("FPS", hud.transform);
		fps.show = true;

		// Passing hud.transform puts the GameManager's texts under the HUD, beside the FPS text.
		var gm = Manager(false, hud.transform, prefabs);
		var bullet = Make("Bullet", prefabs, "Bullet");
		bullet.AddComponent<Bullet>();
		var trigger = bullet.AddComponent<Collider>();
		// Because a bullet is a trigger, every hit sends OnTriggerEnter to both objects rather
		// than OnCollisionEnter.
		trigger.radius = 0.2f;
		trigger.isTrigger = true;
		var explosion = Make("Explosion", prefabs);
		explosion.SetActive(false);
		// Both levels share the bullet and explosion templates; the second adds scoreToUnlock 20
		// and sets enemyMax to 4, against the first level's 3.
		gm.levelList.Add(new GameManager.LevelList { enemy = new[] { Enemy("Fighter", 20, player, bullet, explosion, prefabs) }, enemyMax = 3 });
		gm.levelList.Add(new GameManager.LevelList { enemy = new[] { Enemy("Destroyer", 40, player, bullet, explosion, prefabs) }, scoreToUnlock = 20, enemyMax = 4 });

		Add<PlanetRotation>("Planet").rotationSpeed = new Vector3(0, 10, 0);
		Add<MenuScript>("Start", Add<Canvas>("StartCanvas").transform);
		var end = Add<Canvas>("EndCanvas");
		// Only the Canvas component is disabled; the EndCanvas object stays active, so the three
		// MenuScripts under it still get Start and Update.
		end.enabled = false;
		foreach (var name in new[] { "Restart", "ShowAdToMenu", "ShowAdRestart" }) Add<MenuScript>(name, end.transform);
	}

	static void Sdk () {
		// CallAdManager finds the listener with FindObjectOfType, which searches only active
		// objects, so this object must stay active.
		var ad = Add<DemoAdShow>("DemoAdShow");
		ad.m_adManager = ad.gameObject.AddComponent<CallAdManager>();
		ad.m_AdListener = ad.gameObject.AddComponent<AdListenerManager>();
	}

	/// <summary>A GameManager with its texts under ui and an asteroid in randomMap.</summary>
	static GameManager Manager (bool isMenu, Transform ui, Transform prefabs) {
		var gm = Add<GameManager>("GameManager");
		gm.isMenu = isMenu;
		gm.waveTxt = Add<Text>("Wave", ui);
		gm.scoreTxt = Add<Text>("Score", ui);
		gm.enemyTxt = Add<Text>("Enemies", ui);
		gm.healthTxt = Add<Text>("Health", ui);
		gm.warningTxt = Add<Text>("Warning", ui);
		gm.scoreEndTxt = Add<Text>("ScoreEnd", ui);
		gm.highscoreEndTxt = Add<Text>("HighscoreEnd", ui);
		gm.audio = gm.gameObject.AddComponent<GvrAudioSource>();
		gm.waveSfx = new AudioClip { name = "wave" };
		// Parented under the inactive root, so the template itself never runs; its Rigidbody lets
		// Physics.Step move each copy by its velocity.
		var asteroid = Make("Asteroid", prefabs, "Asteroid");
		asteroid.AddComponent<DetectableObject>().Radius = 1.5f;
		asteroid.AddComponent<Rigidbody>();
		asteroid.AddComponent<Collider>().radius = 1.5f;
		gm.randomMap.Add(new GameManager.RandomMap { MapObjectPrefab = asteroid, MinQuantity = 3, MaxQuantity = 8 });
		return gm;
	}

	/// <summary>An inactive enemy template: GameManager activates each copy.</summary>
	static GameObject Enemy (string name, float health, GameObject player, GameObject bullet, GameObject explosion, Transform prefabs) {
		var enemy = Make(name, prefabs, "Enemy");
		// Deactivated before any component is added, so AddComponent wakes none of them, and
		// Instantiate's copies stay inactive until something activates them.
		enemy.SetActive(false);
		var ai = enemy.AddComponent<AIScript2>();
		ai.health = health;
		ai.player = player.transform;
		ai.bullet = bullet;
		ai.exploisonPrfabs = new[] { explosion };
		enemy.AddComponent<AutonomousVehicle>().Radius = 2;
		enemy.AddComponent<SteerForWander>();
		enemy.AddComponent<SteerForCharacterEvasion>();
		enemy.AddComponent<SteerForPursuit>();
		enemy.AddComponent<Collider>().radius = 2;
		ai.marker = Make("marker", enemy.transform);
		ai.marker.AddComponent<SpriteRenderer>();
		ai.rotationDetector = Make("rotationDetector", enemy.transform).transform;
		ai.bulletPos1 = Make("bulletPos1", enemy.transform).transform;
		ai.bulletPos2 = Make("bulletPos2", enemy.transform).transform;
		// Set after parenting, so the offsets are local: the two bullet positions sit 2.5 to each
		// side of the enemy along its own x axis.
		ai.bulletPos1.localPosition = new Vector3(-2.5f, 0, 0);
		ai.bulletPos2.localPosition = new Vector3(2.5f, 0, 0);
		return enemy;
	}

	static Transform Prefabs () {
		// Its children are inactive in the hierarchy, so Update, Start and FindObjectsOfType skip
		// them; Instantiate's copies have no parent and therefore run.
		var prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		return prefabs.transform;
	}

	static GameObject Make (string name, Transform parent = null, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		// The parent setter keeps the world position, but these parents are fresh and unmoved, so
		// the new object's local position stays zero.
		g.transform.parent = parent;
		return g;
	}

	static T Add<T> (string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();
}
