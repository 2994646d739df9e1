// Stand-in for the Unity engine's runtime, a host program: it runs the scripts frame by frame as the
// engine does, and draws nothing. Beyond Unity's own surface it has only Engine.scenes and Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	/// <summary>The host's part: each scene's builder by name (Unity reads scenes from files).</summary>
	public static class Engine {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string sceneToLoad, activeScene;
		internal static bool loading, quit;
		internal static double now;
		internal static int frame;

		/// <summary>Runs a frame of the given seconds; false once the game has quit.</summary>
		public static bool Frame (float seconds) {
			frame++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours) {
				if (b.enabled && Runs(b) && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			Physics.Step();
			foreach (var b in behaviours) {
				if (b.enabled && Runs(b) && b.started) Call(b, "Update");
			}
			foreach (var r in routines.ToList()) {
				if (r.frame < frame && r.resumeAt <= now) r.Step();
			}
			routines.RemoveAll(r => r.done);
			doomed.ToList().ForEach(Kill);
			doomed.Clear();
			if (sceneToLoad != null) Load();
			return !quit;
		}

		internal static bool Runs (MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

		internal static IEnumerable<T> Active<T> () => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

		/// <summary>Calls a method by name, private or not, if the script has it.</summary>
		internal static object Call (object target, string name, params object[] args) {
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out var method)) {
				methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			try {
				return method?.Invoke(target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static void Send (GameObject g, string message, object arg) {
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
		}

		internal static void Wake (MonoBehaviour b, bool on) {
			if (on) {
				if (!b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
				if (b.enabled) Call(b, "OnEnable");
			} else if (b.enabled && b.awoken) {
				Call(b, "OnDisable");
			}
		}

		/// <summary>Awake and OnEnable, or OnDisable, to the active behaviours of g's tree.</summary>
		internal static void Notify (GameObject g, bool on) {
			foreach (var t in g.transform.Tree().ToList()) {
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Wake(b, on);
			}
		}

		/// <summary>
		/// Kill sends OnDisable but never OnDestroy, unlike Unity, which also calls OnDestroy on
		/// the scripts of a destroyed object.
		/// </summary>
		static void Kill (GameObject g) {
			if (g.destroyed) return;
			Notify(g, false);
			foreach (var t in g.transform.Tree().ToList()) {
				objects.Remove(t.gameObject);
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(c => c.destroyed = true);
			}
			g.transform.parentT?.children.Remove(g.transform);
		}

		static void Load () {
			string name = sceneToLoad;
			sceneToLoad = null;
			foreach (var g in objects.Where(g => g.transform.parentT is null && !g.kept).ToList()) Kill(g);
			int first = objects.Count;
			activeScene = name;
			loading = true;
			try {
				scenes[name]();
			} finally {
				loading = false;
			}
			foreach (var g in objects.Skip(first).Where(g => g.transform.parentT is null && g.activeSelf).ToList()) Notify(g, true);
		}
	}

	class Routine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator it;
		internal double resumeAt;
		internal int frame;
		internal bool done;

		/// <summary>Runs to the next yield; WaitForSeconds waits scaled time, anything else a frame.</summary>
		internal void Step () {
			if (done || !Engine.Runs(owner) || !it.MoveNext()) {
				done = true;
				return;
			}
			frame = Engine.frame;
			resumeAt = Engine.now + (it.Current is WaitForSeconds w ? w.seconds : 0);
		}
	}

#pragma warning disable CS0660, CS0661
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		/// <summary>As in Unity, a destroyed object equals null.</summary>
		public static bool operator == (Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
		public static bool operator != (Object a, Object b) => !(a == b);
		static bool Alive (Object o) => o is not null && !o.destroyed;

		internal Object Clone () => (Object)MemberwiseClone();

		/// <summary>Copies the tree; fields pointing into it point into the copy, which has no parent.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			var copy = Of(original).Copy(map);
			foreach (var c in map.Values.OfType<Component>()) {
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(c) is Object v && map.TryGetValue(v, out var inCopy)) f.SetValue(c, inCopy);
					}
				}
			}
			copy.name += "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			if (copy.activeSelf && !Engine.loading) Engine.Notify(copy, true);
			return map[original];
		}

		/// <summary>Destroys a game object at the end of the frame.</summary>
		public static void Destroy (Object obj) {
			// Destroy on a component does nothing in this stub, unlike Unity, which removes that
			// component at the end of the frame.
			if (obj is GameObject g) Engine.doomed.Add(g);
		}

		public static void DontDestroyOnLoad (Object target) => Of(target).kept = true;

		public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T> () where T : Object => Engine.Active<T>().ToArray();

		static GameObject Of (Object o) => o as GameObject ?? ((Component)o).gameObject;
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		/// <summary>
		/// Any string is accepted as a tag, unlike Unity, which throws when a tag is not defined.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy && !Engine.loading) Engine.Wake(b, true);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

		public T GetComponentInParent<T> () {
			for (var t = transform; t is not null; t = t.parentT) {
				var c = t.gameObject.GetComponent<T>();
				if (c is not null) return c;
			}
			return default;
		}

		public void SetActive (bool value) {
			if (value == activeSelf) return;
			if (!value && activeInHierarchy && !Engine.loading) Engine.Notify(this, false);
			activeSelf = value;
			if (value && activeInHierarchy && !Engine.loading) Engine.Notify(this, true);
		}

		internal GameObject Copy (Dictionary<Object, Object> map) {
			var g = (GameObject)Clone();
			map[this] = g;
			Engine.objects.Add(g);
			g.components = components.Select(c => {
				var k = (Component)c.Clone();
				k.gameObject = g;
				if (k is MonoBehaviour b) b.started = b.awoken = false;
				return (Component)(map[c] = k);
			}).ToList();
			g.transform = (Transform)map[transform];
			g.transform.children = transform.children.Select(t => {
				var k = t.gameObject.Copy(map).transform;
				k.parentT = g.transform;
				return k;
			}).ToList();
			g.transform.parentT = null;
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started, awoken;

		/// <summary>Runs to the first yield, then goes on each frame after Update.</summary>
		public void StartCoroutine (string methodName) {
			var r = new Routine { owner = this, name = methodName, it = (IEnumerator)Engine.Call(this, methodName) };
			Engine.routines.Add(r);
			r.Step();
		}

		public void StopCoroutine (string methodName) {
			foreach (var r in Engine.routines.Where(r => r.owner == this && r.name == methodName)) r.done = true;
		}
	}

	/// <summary>Position and rotation are local to the parent.</summary>
	public class Transform : Component {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get => parentT;
			set {
				var p = position;
				var r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				parentT?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get => parentT is null ? localPosition : parentT.position + parentT.rotation * localPosition;
			set => localPosition = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
		}

		public Quaternion rotation {
			get => parentT is null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public void LookAt (Transform target) => LookAt(target.position);

		/// <summary>Turns forward (+z) to the point, with y up.</summary>
		public void LookAt (Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

		public void Translate (Vector3 translation) => position += rotation * translation;

		public void Rotate (float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

		internal IEnumerable<Transform> Tree () => children.SelectMany(c => c.Tree()).Prepend(this);
	}

	/// <summary>A sphere around its object's position.</summary>
	public class Collider : Component {
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class Collision {
		public GameObject gameObject;
	}

	/// <summary>A push is one 0.02 s step of force on a mass of 1; only velocity moves it.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;

		public void AddForce (Vector3 force) => velocity += force * 0.02f;

		public void AddTorque (Vector3 torque) => angularVelocity += torque * 0.02f;
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool CheckSphere (Vector3 position, float radius) => Engine.Active<Collider>().Any(c => Touch(c, position, radius));

		static bool Touch (Collider c, Vector3 position, float radius) => Vector3.Distance(c.transform.position, position) < c.radius + radius;

		/// <summary>Moves rigidbodies, then tells each pair of colliders that began to touch.</summary>
		internal static void Step () {
			// Rigidbodies move once a frame by deltaTime with no gravity, unlike Unity, which
			// steps physics at a fixed 0.02 s and applies gravity by default.
			foreach (var r in Engine.Active<Rigidbody>().ToList()) r.transform.position += r.velocity * Time.deltaTime;
			var colliders = Engine.Active<Collider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					var (a, b) = (colliders[i], colliders[j]);
					if (!Touch(a, b.transform.position, b.radius)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
					// Enter messages go to every newly touching pair, unlike Unity, which sends
					// them only when at least one of the two objects has a Rigidbody.
					if (a.isTrigger || b.isTrigger) {
						Engine.Send(a.gameObject, "OnTriggerEnter", b);
						Engine.Send(b.gameObject, "OnTriggerEnter", a);
					} else {
						Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			}
			touching = now;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	/// <summary>Loads at the end of the frame; only DontDestroyOnLoad objects stay.</summary>
	public static class SceneManager {
		public static void LoadScene (string sceneName) => Engine.sceneToLoad = sceneName;

		public static Scene GetActiveScene () => new Scene { name = Engine.activeScene };
	}
}
