// Stand-in for the Unity engine's services (UnityEngine is not available outside Unity): time,
// input, screen, application, prefs, resources, log, GUI drawing, physics and the Android bridge.
// Plain versions of the members the game calls; what would reach a device is printed instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, timeSinceLevelLoad, deltaTime = 1 / 60f;
	}

	public enum KeyCode { None, Space, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Input for the frame; the host sets it with Hold, Release, Mouse and Finger before a frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool mouseHeld, mouseDown;
		public static Vector3 mousePosition;
		// The fingers down, in the order they went down, and their touches for this frame.
		static readonly List<int> fingers = new List<int>();
		static readonly List<Touch> touches = new List<Touch>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static void Hold(KeyCode key) { held.Add(key); }
		public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		public static void Release() { held.Clear(); mouseHeld = false; fingers.Clear(); touches.Clear(); }
		/// <summary>Presses (true), moves (null) or lifts (false) the left button at x, y.</summary>
		public static void Mouse(bool? press, float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			if (press == true) mouseHeld = mouseDown = true;
			if (press == false) mouseHeld = false;
		}
		/// <summary>Puts a finger down at position (Began), moves it there (Moved) or lifts it (Ended)
		/// for the next frame; false when the finger to move or lift is not down.</summary>
		public static bool Finger(int finger, TouchPhase phase, Vector2 position)
		{
			int i = fingers.IndexOf(finger);
			if (i < 0 && phase != TouchPhase.Began) return false;
			if (i < 0)
			{
				fingers.Add(finger);
				touches.Add(new Touch());
				i = touches.Count - 1;
			}
			if (phase == TouchPhase.Ended) position = touches[i].position;
			else if (phase == TouchPhase.Moved && position.x == touches[i].position.x && position.y == touches[i].position.y) phase = TouchPhase.Stationary;
			touches[i] = new Touch { phase = phase, position = position };
			return true;
		}

		internal static void EndFrame()
		{
			up.Clear();
			mouseDown = false;
			for (int i = touches.Count - 1; i >= 0; i--)
				if (touches[i].phase == TouchPhase.Ended)
				{
					touches.RemoveAt(i);
					fingers.RemoveAt(i);
				}
				else touches[i] = new Touch { phase = TouchPhase.Stationary, position = touches[i].position };
		}
	}

	public enum ScreenOrientation { Portrait, Landscape }
	public static class Screen
	{
		public static int width = 800, height = 480;
		public static ScreenOrientation orientation;
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel;
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void LoadLevel(string name) { Console.WriteLine("LoadLevel: " + name); Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Console.WriteLine("LoadLevel: " + index); Engine.pendingLevel = index; }
	}

	/// <summary>Kept in memory; Save writes them to the file, which Load reads back at the next start.</summary>
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void Save() { File.WriteAllLines(file, values.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value)); }
		public static void Load()
		{
			values.Clear();
			if (!File.Exists(file)) return;
			foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
				values[p[1]] = p[0] == "i" ? (object)int.Parse(p[2]) : p[2];
		}
	}

	/// <summary>Loads from Resources/ beside the binaries: textures (.png) and prefabs (.prefab); null when absent.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static bool inConstructor;

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (inConstructor) throw new InvalidOperationException("Load is not allowed to be called from a MonoBehaviour constructor; call it in Awake or Start");
			string ext = typeof(Texture).IsAssignableFrom(type) ? ".png" : type == typeof(Object) || type == typeof(GameObject) ? ".prefab" : null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
			if (ext == null || !File.Exists(file)) return null;
			Object asset;
			if (!loaded.TryGetValue(file, out asset))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				if (ext == ".png")
				{
					byte[] b = File.ReadAllBytes(file);
					asset = new Texture2D((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]) { name = name };
				}
				else asset = Engine.Prefab(new GameObject(name));
				loaded[file] = asset;
			}
			return asset;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class GUISkin : Object { }

	/// <summary>Draws nothing: records what was drawn this frame.</summary>
	public static class GUI
	{
		public static int depth;
		public static readonly List<string> drawn = new List<string>();
		public static void DrawTexture(Rect position, Texture image) { drawn.Add((image == null ? "null" : image.name) + " " + position); }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;
	}

	/// <summary>Boxes aligned with the world axes; rigidbodies moved by their velocity.</summary>
	public static class Physics
	{
		internal static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		static List<BoxCollider> Boxes() { return Engine.Live<BoxCollider>().Where(c => c.enabled).ToList(); }

		/// <summary>The nearest box that the ray enters (a box around its origin is not entered).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (BoxCollider box in Boxes())
			{
				Vector3 min = box.min, max = box.max, normal = Vector3.zero;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++)
				{
					float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(min, axis), hi = Get(max, axis);
					if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) far = float.NegativeInfinity; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); normal = Axis(axis, d > 0 ? -1 : 1); }
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > 0 && near <= far && near <= maxDistance && near < hit.distance)
					hit = new RaycastHit { collider = box, distance = near, point = ray.GetPoint(near), normal = normal };
			}
			return hit.collider != null;
		}
		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
		static Vector3 Axis(int axis, float s) { return new Vector3(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0); }

		/// <summary>Moves bodies (those not kinematic also fall), then sends OnCollisionEnter to both objects of a new overlap.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
			{
				if (!body.isKinematic) body.velocity = body.velocity + new Vector3(0, -9.81f * dt, 0);
				body.transform.position = body.transform.position + body.velocity * dt;
			}
			List<BoxCollider> boxes = Boxes();
			var now = new HashSet<Tuple<Collider, Collider>>();
			foreach (BoxCollider a in boxes.Where(b => b.attachedRigidbody != null))
				foreach (BoxCollider b in boxes)
				{
					if (b.attachedRigidbody == a.attachedRigidbody || !a.Overlaps(b)) continue;
					var pair = a.GetHashCode() < b.GetHashCode() ? Tuple.Create<Collider, Collider>(a, b) : Tuple.Create<Collider, Collider>(b, a);
					if (!now.Add(pair) || touching.Contains(pair)) continue;
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
				}
			touching.Clear();
			touching.UnionWith(now);
		}
	}

	/// <summary>Prints each call that would reach Android's Java side.</summary>
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public void Call(string method, params object[] args) { Console.WriteLine("Android: " + className + "." + method + "(" + string.Join(", ", args) + ")"); }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T CallStatic<T>(string method, params object[] args)
		{
			Call(method, args);
			return (T)(object)new AndroidJavaObject(className);
		}
	}
}
