// Stand-in for the Unity engine's object model and frame loop (UnityEngine is not available
// outside Unity). Plain: no rendering; a scene is a list of GameObjects that a host builds.
// Host side (not Unity API): Engine registers scene builders, loads scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) { if (Alive(o)) Engine.destroys.Add(Tuple.Create(o, Time.time + t)); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = Engine.Clone((GameObject)original, map);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (v is Object && map.ContainsKey(v)) f.SetValue(c, map[v]);
					}
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
				if (b.gameObject.activeInHierarchy) Engine.Call(b, "Awake");
			return copy;
		}
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		bool active = true;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public GameObject() : this("New Game Object") { }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only flips the flag: unlike Unity, activating sends no Awake or OnEnable, so a script
		/// added while its object was inactive never gets Awake.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>(components.OfType<T>());
			foreach (Transform child in transform.children)
				if (child.gameObject.activeSelf) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}
		public T AddComponent<T>() where T : Component, new()
		{
			// As in Unity: no Resources.Load in a MonoBehaviour's constructor; Awake at once when active.
			Resources.inConstructor = typeof(MonoBehaviour).IsAssignableFrom(typeof(T));
			T c = new T();
			Resources.inConstructor = false;
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Call(c, "Awake");
			return c;
		}
		internal T Shortcut<T, TNew>() where TNew : Component, T, new() { T c = GetComponent<T>(); return c != null ? c : AddComponent<TNew>(); }

		/// <summary>
		/// Exact names only, where Unity's GameObject.Find also takes a path such as
		/// "Parent/Child".
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null || m.GetParameters().Length > 1) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object arg = ps.Length == 0 ? null : value is IConvertible && ps[0].ParameterType.IsPrimitive ? Convert.ChangeType(value, ps[0].ParameterType) : value;
				m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + method + " has no receiver!");
		}

		/// <summary>
		/// Unlike Unity, where these properties give null on an object without the component, each
		/// adds one on first use, so renderer on a bare object gives a new MeshRenderer.
		/// </summary>
		public Renderer renderer { get { return Shortcut<Renderer, MeshRenderer>(); } }
		public AudioSource audio { get { return Shortcut<AudioSource, AudioSource>(); } }
		public Animation animation { get { return Shortcut<Animation, Animation>(); } }
		public Rigidbody rigidbody { get { return Shortcut<Rigidbody, Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return Shortcut<ParticleSystem, ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return Shortcut<ParticleEmitter, ParticleEmitter>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, options); }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(method, value, options); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public Collider collider { get { return gameObject.collider; } }

		// A copy for Instantiate; components holding their own mutable parts copy those too.
		internal virtual Component CloneTo(GameObject go)
		{
			// Fields are copied shallowly, so a clone shares arrays and lists with its original,
			// where Unity's Instantiate gives the copy its own serialized arrays and lists.
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal override Component CloneTo(GameObject go) { MonoBehaviour c = (MonoBehaviour)base.CloneTo(go); c.started = false; return c; }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the local values (the host builds scenes in local coordinates).
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Unity's setter keeps the world position instead and changes the local values.
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Direct children by exact name only; Unity's Transform.Find also walks a path such as
		/// "a/b".
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public Transform FindChild(string name) { return Find(name); }

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 position
		{
			// Scale plays no part in position, where Unity scales a child's offset by its parent's
			// scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 point)
		{
			Vector3 d = (point - position).normalized;
			if (d.magnitude == 0) return;
			rotation = Quaternion.Euler(-(float)Math.Asin(d.y) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	/// <summary>Host side of the stand-in: scenes, the frame loop and what runs in it.</summary>
	public static class Engine
	{
		public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
		internal static object pendingLevel;
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		/// <summary>Forgets the scene, the time, the input and the prefs in memory.</summary>
		public static void Reset()
		{
			Clear();
			pendingLevel = null;
			Time.time = Time.timeSinceLevelLoad = 0;
			Input.EndFrame();
			Input.Release();
			PlayerPrefs.values.Clear();
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		static void Clear()
		{
			foreach (GameObject g in objects) Kill(g);
			objects.Clear();
			destroys.Clear();
			Physics.touching.Clear();
		}

		/// <summary>Builds the scene of that name or index now; false when no builder has it.</summary>
		public static bool Load(object level)
		{
			int index = level is int ? (int)level : scenes.FindIndex(s => s.Key == (string)level);
			if (index < 0 || index >= scenes.Count) return false;
			Clear();
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevel = index;
			scenes[index].Value();
			return true;
		}

		/// <summary>Takes a built object out of the scene: it is a prefab, used only to be cloned.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject part in go.Hierarchy()) objects.Remove(part);
			return go;
		}

		/// <summary>Any object of the scene by name, active or not.</summary>
		public static GameObject FindAny(string name) { return objects.FirstOrDefault(g => g.name == name); }

		internal static GameObject Clone(GameObject original, Dictionary<object, object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component k = c.CloneTo(copy);
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) Kill(c);
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		internal static List<T> Live<T>() where T : Component
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		internal static void Call(Component c, string method)
		{
			var key = Tuple.Create(c.GetType(), method);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null && !c.destroyed) m.Invoke(c, null);
		}

		/// <summary>One frame: Start, Update, animations, physics, OnGUI, destroys, a pending load.</summary>
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			StartNew();
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.enabled && b.started) Call(b, "Update");
			foreach (Animation a in Live<Animation>()) a.Step(Time.deltaTime);
			// Physics steps after Update here, where Unity runs its physics step and collision
			// messages before Update in a frame.
			Physics.Step(Time.deltaTime);
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.enabled) Call(b, "OnGUI");
			foreach (var d in destroys.Where(d => d.Item2 <= Time.time + 1e-4f).ToList())
			{
				destroys.Remove(d);
				GameObject g = d.Item1 as GameObject;
				if ((object)g == null)
				{
					Component c = (Component)d.Item1;
					c.gameObject.components.Remove(c);
					Kill(c);
					continue;
				}
				foreach (GameObject part in g.Hierarchy())
				{
					objects.Remove(part);
					Kill(part);
				}
				g.transform.parent = null;
			}
			Input.EndFrame();
			if (pendingLevel != null)
			{
				object level = pendingLevel;
				pendingLevel = null;
				Load(level);
				StartNew();
			}
		}

		static void StartNew()
		{
			for (List<MonoBehaviour> fresh; (fresh = Live<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList()).Count > 0; )
				foreach (MonoBehaviour b in fresh)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		/// <summary>The object and all below it.</summary>
		static IEnumerable<GameObject> Hierarchy(this GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children)
				foreach (GameObject part in child.gameObject.Hierarchy()) yield return part;
		}

		/// <summary>Sends a message to every object of the scene, as Unity does for OnApplicationQuit.</summary>
		public static void Broadcast(string method)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>()) Call(b, method);
		}
	}
}
