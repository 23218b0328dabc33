// A plain stand-in for the Unity engine: the components the scripts and scenes use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class PhysicsMaterial2D : Object { }

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1;
		public float mass = 1;

		public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct ContactPoint2D
	{
		public Vector2 point, normal;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		/// <summary>Host: the size the scene gives the renderer (its sprite's size), for bounds.</summary>
		public Vector2 size = new Vector2(1, 1);

		public Bounds bounds { get { return new Bounds { center = transform.position, size = size }; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake;
		float playedAt = float.NaN;

		public bool isPlaying { get { return clip != null && Engine.realTime - playedAt < clip.length; } }

		public void Play()
		{
			playedAt = Engine.realTime;
			Engine.Print("play " + clip?.name);
		}

		public void Stop()
		{
			playedAt = float.NaN;
			Engine.Print("stop " + clip?.name);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Engine.Print("sound " + clip.name + " at " + position);
		}
	}

	public class Animator : Behaviour
	{
		internal SortedDictionary<string, bool> bools = new SortedDictionary<string, bool>();
		internal List<string> triggers = new List<string>();
		internal List<(float time, string method, string argument)> events = new List<(float, string, string)>();
		internal float clock;
		int fired;

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		public void SetTrigger(string name) { triggers.Add(name); }

		/// <summary>Host: an event of the animation clip that the scene gives in its place, added in time order.</summary>
		public void AddEvent(float time, string method, string argument = null) { events.Add((time, method, argument)); }

		/// <summary>Fires, once each, the events that the clock passes while the animator is enabled.</summary>
		internal void Advance(float deltaTime)
		{
			clock += deltaTime;
			while (fired < events.Count && events[fired].time <= clock)
			{
				var e = events[fired++];
				foreach (MonoBehaviour script in owner.components.OfType<MonoBehaviour>().ToList())
					Engine.Send(script, e.method, e.argument);
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.objects)
					if (o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 at = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(at.x + (p.x / Screen.width * 2 - 1) * halfWidth, at.y + (p.y / Screen.height * 2 - 1) * orthographicSize, at.z + p.z);
		}
	}
}
