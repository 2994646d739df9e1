// Stand-in for the rest of the Unity engine: math, time, settings, components that hold values and draw
// nothing, and Social. Engine.cs holds the runtime.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance (Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		internal static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	/// <summary>Euler angles are in degrees, applied z, then x, then y, as in Unity.</summary>
	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion Euler (float x, float y, float z) {
			double half = Math.PI / 360;
			return new Quaternion(0, (float)Math.Sin(y * half), 0, (float)Math.Cos(y * half))
				* new Quaternion((float)Math.Sin(x * half), 0, 0, (float)Math.Cos(x * half))
				* new Quaternion(0, 0, (float)Math.Sin(z * half), (float)Math.Cos(z * half));
		}

		public static Quaternion Euler (Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public static float Angle (Quaternion a, Quaternion b) => Degrees(2 * Math.Acos(Math.Min(1, Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w))));

		/// <summary>The old API: the angles are in radians.</summary>
		public static Quaternion EulerAngles (Vector3 euler) => Euler(euler * (180 / (float)Math.PI));

		/// <summary>Turns +z to forward with no roll; a zero vector gives identity.</summary>
		public static Quaternion LookRotation (Vector3 forward) {
			float length = Vector3.Distance(forward, new Vector3());
			return length == 0 ? identity : Euler(Degrees(Math.Asin(-forward.y / length)), Degrees(Math.Atan2(forward.x, forward.z)), 0);
		}

		/// <summary>Each angle in 0..360, as Unity reads them back.</summary>
		public Vector3 eulerAngles => new Vector3(
			Degrees(Math.Asin(Math.Clamp(-2 * (y * z - x * w), -1, 1))),
			Degrees(Math.Atan2(2 * (x * z + y * w), 1 - 2 * (x * x + y * y))),
			Degrees(Math.Atan2(2 * (x * y + z * w), 1 - 2 * (x * x + z * z))));

		static float Degrees (double radians) {
			float d = (float)(radians * 180 / Math.PI);
			return d < 0 ? d + 360 : d;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green => new Color(0, 1, 0, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
		public static Color red => new Color(1, 0, 0, 1);
		public static Color cyan => new Color(0, 1, 1, 1);
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>max is excluded.</summary>
		public static int Range (int min, int max) => random.Next(min, max);

		/// <summary>
		/// NextDouble is below 1, so the result never reaches max, unlike Unity's float Range,
		/// which can return max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Mathf {
		public static int RoundToInt (float f) => (int)Math.Round(f);
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt (string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt (string key, int value) => prefs[key] = value;
		public static string GetString (string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetString (string key, string value) => prefs[key] = value;
		public static void DeleteAll () => prefs.Clear();
	}

	public static class Application {
		public static void Quit () => Engine.quit = true;

		public static void LoadLevel (string name) => SceneManagement.SceneManager.LoadScene(name);
	}

	/// <summary>Editor drawing: nothing is drawn here.</summary>
	public static class Gizmos {
		public static Color color;

		public static void DrawWireCube (Vector3 center, Vector3 size) {
		}
	}

	public class HideInInspector : Attribute {
	}

	public class SpriteRenderer : Component {
		public Color color;
	}

	public class Camera : Behaviour {
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
	}

	public class Canvas : Behaviour {
	}

	public class AudioClip : Object {
	}

	public static class Social {
		/// <summary>
		/// Active is null until a platform sets it, so the Social members below throw until then;
		/// Unity instead supplies a default local platform.
		/// </summary>
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active.localUser;

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);

		public static void ReportScore (long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

		public static void ShowAchievementsUI () => Active.ShowAchievementsUI();
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
		public Color color;
	}
}

namespace UnityEngine.EventSystems {
	public abstract class BaseInputModule : MonoBehaviour {
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void Authenticate (ILocalUser user, Action<bool> callback);
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void ReportScore (long score, string board, Action<bool> callback);
		void ShowAchievementsUI ();
	}
}

namespace UnityEngine.SocialPlatforms.Impl {
	public class LocalUser : ILocalUser {
		public bool authenticated { get; private set; }

		public void SetAuthenticated (bool value) => authenticated = value;

		public void Authenticate (Action<bool> callback) => Social.Active.Authenticate(this, callback);
	}
}
