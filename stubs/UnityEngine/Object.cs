// A plain stand-in for the Unity engine: objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b) { return Alive(a) ? (object)a == (object)b : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { Engine.destroyQueue.Add(o); }
		public static Object Instantiate(Object original)
		{
			Transform t = ((GameObject)original).transform;
			return Engine.Instantiate((GameObject)original, t.position, t.rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate((GameObject)original, position, rotation); }

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Live().FirstOrDefault(c => type.IsInstanceOfType(c) && Alive(c));
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Engine.AwakeTree(this);
		}

		T Attach<T>(T component) where T : Component
		{
			component.owner = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = Attach(new T());
			if (!Engine.building && activeInHierarchy) Engine.Awake(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t && Alive(c)) return t;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invoked { target = this, method = methodName, due = Time.time + time });
		}

		/// <summary>Runs the routine to its first yield now; `yield return null` resumes it the next frame.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var running = new Engine.Routine { target = this, routine = routine, frame = Engine.frame };
			if (Engine.Resume(running)) Engine.routines.Add(running);
		}
	}

	public class Transform : Component
	{
		internal Vector3 local;
		internal float localAngle;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Quaternion localRotation { get { return new Quaternion { angle = localAngle }; } set { localAngle = value.angle; } }

		/// <summary>World position: the parent's plus the local one (scale and parent rotation don't move children).</summary>
		public Vector3 position
		{
			get { return parentT == null ? local : parentT.position + local; }
			set { local = parentT == null ? value : value - parentT.position; }
		}

		/// <summary>World rotation: the z angles added up the parents.</summary>
		public Quaternion rotation
		{
			get { return new Quaternion { angle = parentT == null ? localAngle : parentT.rotation.angle + localAngle }; }
			set { localAngle = parentT == null ? value.angle : value.angle - parentT.rotation.angle; }
		}

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = Alive(value) ? value : null;
				if (parentT != null) parentT.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
				if (child.name == name) return child;
			return null;
		}

		public void Rotate(Vector3 eulerAngles) { localAngle += eulerAngles.z; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
