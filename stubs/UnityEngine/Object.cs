// A plain stand-in for the Unity engine, written from how src/ calls it: objects, components and the
// transform hierarchy. Not the engine; see README.md.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? (object)a == b : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.destroyed.Add(obj); }

		/// <summary>Clones a GameObject with its components and children; the clone starts in the next frame.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned in this stub, and passing a component throws an
			// invalid cast. Unity instead clones the component's whole object.
			GameObject go = Clone((GameObject)original, null);
			go.name = original.name + "(Clone)";
			go.transform.localPosition = position;
			go.transform.rotation = rotation;
			return go;
		}
		static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			go.transform.localPosition = original.transform.localPosition;
			go.transform.SetParent(parent, false);
			foreach(Component c in original.components.Skip(1))
			{
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				go.components.Add(copy);
			}
			foreach(Transform child in original.transform)
			{
				Clone(child.gameObject, go.transform);
			}
			return go;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		/// <summary>
		/// A field anyone can write here. In Unity, activeSelf is read-only and changes only
		/// through SetActive.
		/// </summary>
		public bool activeSelf = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag in this stub. Unity calls OnEnable or OnDisable at once, while here
		/// OnEnable waits for the next frame and OnDisable is never called.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach(Transform child in transform.children)
			{
				if(found == null && child.gameObject.activeInHierarchy) found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, wasEnabled;

		public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Coroutine { owner = this, routine = routine }); }
		public static void print(object message) { System.Console.WriteLine(message); }
	}

	/// <summary>Position is the parent's position plus the local position; no rotation or scale.</summary>
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation, localRotation;

		public Vector3 position
		{
			get { return parent is null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent is null ? value : value - parent.position; }
		}
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			if(!(parent is null)) parent.children.Remove(this);
			parent = p;
			if(!(p is null)) p.children.Add(this);
			if(worldPositionStays) position = world;
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
