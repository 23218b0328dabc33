// A plain stand-in for the Unity engine: time, input, resources, levels, logging, GUI labels, layers and 2D physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { Space, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow }

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static HashSet<string> goneDown = new HashSet<string>(), goneUp = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>The changes since the last frame are this frame's edges, so a release and a new press between two frames both count.</summary>
		internal static void Edges()
		{
			(down, goneDown) = (goneDown, down);
			(up, goneUp) = (goneUp, up);
			goneDown.Clear();
			goneUp.Clear();
		}

		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768 in this stub; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Resources
	{
		/// <summary>Audio clips are the .wav files under Resources/ beside the program: name = file name, length = data bytes / byte rate.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			// Types other than AudioClip give an empty array here, whereas Unity's LoadAll returns
			// all assets of the requested type.
			if (typeof(T) != typeof(AudioClip) || !Directory.Exists(folder)) return new T[0];
			return Directory.GetFiles(folder, "*.wav").OrderBy(f => f, StringComparer.Ordinal).Select(f =>
			{
				byte[] wav = File.ReadAllBytes(f);
				return (T)(Object)new AudioClip { name = Path.GetFileNameWithoutExtension(f), length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28) };
			}).ToArray();
		}
	}

	public static class Application
	{
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message?.ToString()); }
		public static void LogError(object message) { Engine.Print("error: " + message); }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { Engine.labels.Add("label " + position + ": " + text); }
	}

	public struct LayerMask
	{
		public static string LayerToName(int layer) { return Engine.layerNames[layer] ?? ""; }
	}

	public static class Physics2D
	{
		internal static bool[,] parted = new bool[32, 32];
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			parted[layer1, layer2] = parted[layer2, layer1] = ignore;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Colliders().Where(c =>
			{
				// The box ignores the transform's rotation and scale here, which Unity's colliders
				// follow.
				Vector2 at = c.transform.position, half = c.size / 2;
				return Math.Abs(point.x - at.x) <= half.x && Math.Abs(point.y - at.y) <= half.y;
			}).ToArray();
		}

		static List<BoxCollider2D> Colliders()
		{
			return Engine.Live().OfType<BoxCollider2D>().Where(c => c.enabled).ToList();
		}

		/// <summary>A collider's body: the Rigidbody2D on its object or its nearest ancestor.</summary>
		static Rigidbody2D Body(Collider2D c)
		{
			for (Transform t = c.transform; t != null; t = t.parentT)
				if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
			return null;
		}

		internal static void Reset() { touching.Clear(); }

		/// <summary>Moves the bodies, then sends the contact messages of the colliders that meet and pushes bodies out of colliders with no body.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody2D body in Engine.Live().OfType<Rigidbody2D>())
			{
				// Gravity is a fixed (0, -9.81) with no drag here; Unity uses the settable
				// Physics2D.gravity and each body's drag.
				body.velocity += new Vector2(0, -9.81f) * body.gravityScale * dt;
				body.transform.position += (Vector3)(body.velocity * dt);
				body.transform.localAngle += body.angularVelocity * dt;
			}

			var colliders = Colliders();
			var bodies = colliders.Select(Body).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
					if (bodyA == bodyB || parted[a.gameObject.layer, b.gameObject.layer]) continue;
					Vector2 pa = a.transform.position, pb = b.transform.position;
					Vector2 overlap = (a.size + b.size) / 2 - new Vector2(Math.Abs(pa.x - pb.x), Math.Abs(pa.y - pb.y));
					if (overlap.x <= 1e-4f || overlap.y <= 1e-4f) continue;

					bool first = !touching.Contains((a, b));
					now.Add((a, b));
					// Triggers never get OnTriggerExit2D here, which Unity sends when a pair stops
					// touching.
					if (a.isTrigger || b.isTrigger)
					{
						string message = first ? "OnTriggerEnter2D" : "OnTriggerStay2D";
						SendAll(a, message, b);
						SendAll(b, message, a);
						continue;
					}

					// The normal lies along the axis of least overlap, pointing from b to a.
					bool alongX = overlap.x < overlap.y;
					Vector2 normal = alongX ? new Vector2(Math.Sign(pa.x - pb.x) >= 0 ? 1 : -1, 0) : new Vector2(0, Math.Sign(pa.y - pb.y) >= 0 ? 1 : -1);
					float depth = alongX ? overlap.x : overlap.y;
					Vector2 centre = new Vector2(
						(Math.Max(pa.x - a.size.x / 2, pb.x - b.size.x / 2) + Math.Min(pa.x + a.size.x / 2, pb.x + b.size.x / 2)) / 2,
						(Math.Max(pa.y - a.size.y / 2, pb.y - b.size.y / 2) + Math.Min(pa.y + a.size.y / 2, pb.y + b.size.y / 2)) / 2);

					// Two overlapping bodies are not separated here, while Unity pushes dynamic
					// bodies apart.
					if (bodyB == null) PushOut(bodyA, normal, depth);
					if (bodyA == null) PushOut(bodyB, -normal, depth);

					// Only OnCollisionEnter2D is sent here; Unity also sends OnCollisionStay2D and
					// OnCollisionExit2D.
					if (first)
					{
						SendAll(a, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { new ContactPoint2D { point = centre, normal = normal } } });
						SendAll(b, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { new ContactPoint2D { point = centre, normal = -normal } } });
					}
				}
			touching = now;
		}

		static void PushOut(Rigidbody2D body, Vector2 normal, float depth)
		{
			body.transform.position += (Vector3)(normal * depth);
			float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
			if (into < 0) body.velocity -= normal * into;
		}

		static void SendAll(Collider2D c, string message, object argument)
		{
			foreach (MonoBehaviour script in c.gameObject.components.OfType<MonoBehaviour>().ToList())
				Engine.Send(script, message, argument);
		}
	}
}
