// Stand-in for the Unity engine's built-in components (UnityEngine is not available outside Unity).
// They hold the state the game sets and reads; nothing is rendered or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main
		{
			get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}
		/// <summary>The ray from the camera through a viewport point (0..1 on each axis).</summary>
		public Ray ViewportPointToRay(Vector3 p)
		{
			float h = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = new Vector3((p.x - 0.5f) * 2 * h * Screen.width / Screen.height, (p.y - 0.5f) * 2 * h, 1);
			return new Ray(transform.position, transform.TransformDirection(d));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = new Vector3(1, 1, 1);
		/// <summary>
		/// The box ignores rotation and scale, where Unity's box collider turns and scales with its
		/// transform.
		/// </summary>
		internal Vector3 min { get { return transform.position + center - size / 2; } }
		internal Vector3 max { get { return transform.position + center + size / 2; } }
		internal bool Overlaps(BoxCollider o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Material
	{
		public Color color = Color.white;
	}
	public class Renderer : Component
	{
		public Material material = new Material();
		internal override Component CloneTo(GameObject go)
		{
			Renderer r = (Renderer)base.CloneTo(go);
			r.material = new Material { color = material.color };
			return r;
		}
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
	public class ParticleAnimator : Component { }

	public enum AudioRolloffMode { Logarithmic, Linear }
	/// <summary>Plays nothing: keeps whether it would be playing.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true, loop, isPlaying;
		public float volume = 1, pitch = 1;
		public AudioRolloffMode rolloffMode;
		/// <summary>
		/// isPlaying stays true until Stop or Pause even for a clip that does not loop, while Unity
		/// clears it once such a clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Play(ulong delay) { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AnimationEvent
	{
		public float time, floatParameter;
		public string functionName;
	}
	public class AnimationClip : Object
	{
		public float length = 1;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}
	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1, time;
		internal bool playing;
	}

	/// <summary>Plays clips by time: events are sent as messages when the play time passes them.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName)
		{
			clip.name = newName;
			states[newName] = new AnimationState { clip = clip };
			if (this.clip == null) this.clip = clip;
		}
		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			Stop();
			s.playing = true;
			s.time = 0;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }

		internal void Step(float dt)
		{
			foreach (AnimationState s in states.Values.Where(s => s.playing).ToList())
			{
				float from = s.time;
				s.time += dt * s.speed;
				bool end = s.time >= s.clip.length;
				foreach (AnimationEvent e in s.clip.events.ToList())
					if (e.time >= from && (e.time < s.time || end && e.time <= s.clip.length))
						gameObject.SendMessage(e.functionName, e.floatParameter, SendMessageOptions.DontRequireReceiver);
				if (end) s.playing = false;
			}
		}

		internal override Component CloneTo(GameObject go)
		{
			Animation a = (Animation)base.CloneTo(go);
			a.states = states.ToDictionary(p => p.Key, p => new AnimationState { clip = p.Value.clip, speed = p.Value.speed });
			return a;
		}
	}
}
