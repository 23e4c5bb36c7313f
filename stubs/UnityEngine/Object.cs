// Stand-in for the game engine's object model (UnityEngine): objects, game objects and their
// components, as far as the game's scripts call them. Engine.cs runs their life cycle.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>A destroyed object counts as null, as the scripts expect.</summary>
		public static implicit operator bool (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			bool aGone = !a;
			bool bGone = !b;
			if (aGone || bGone) {
				return aGone && bGone;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		/// <summary>Runs the prefab's builder; the new root stands at position.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a registered prefab can be instantiated here, since any other object fails the
			// cast, and the rotation is ignored; Unity clones any object.
			GameObject root = Engine.Build (((Prefab)original).builder);
			root.name = original.name;
			root.transform.position = position;
			return root;
		}

		public static void Destroy (Object obj)
		{
			Destroy (obj, 0f);
		}

		public static void Destroy (Object obj, float t)
		{
			if (obj) {
				Engine.DestroyLater (obj, t);
			}
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keepOnLoad = true;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (Component c in Engine.components) {
				if (c is T && c && c.gameObject.activeInHierarchy) {
					return (T)(object)c;
				}
			}
			return null;
		}
	}

	/// <summary>What Resources.Load returns: a builder that makes the prefab's objects anew.</summary>
	internal sealed class Prefab : Object
	{
		internal System.Func<GameObject> builder;
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> parts = new List<Component> ();
		internal bool keepOnLoad;
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			Engine.objects.Add (this);
			AddComponent<Transform> ();
		}

		public Transform transform {
			get { return (Transform)parts [0]; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			// Deactivating calls no OnDisable here, unlike Unity.
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) {
				Engine.Activated (this);
			}
		}

		public T AddComponent<T> () where T : Component
		{
			T c = System.Activator.CreateInstance<T> ();
			c.gameObject = this;
			parts.Add (c);
			Engine.Added (c);
			return c;
		}

		/// <summary>The first component that is a T; a base type such as Collider matches.</summary>
		public T GetComponent<T> () where T : Component
		{
			foreach (Component c in parts) {
				if (c is T && !c.destroyed) {
					return (T)c;
				}
			}
			return null;
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource> (); }
		}

		/// <summary>Calls the no-argument method on each behaviour of this object that has it.</summary>
		public void SendMessage (string methodName)
		{
			bool received = false;
			foreach (Component c in parts.ToArray ()) {
				if (c is MonoBehaviour && Engine.Call (c, methodName)) {
					received = true;
				}
			}
			if (!received) {
				Debug.Log ("SendMessage " + methodName + " has no receiver on " + name + "!");
			}
		}

		public static GameObject Find (string name)
		{
			// Only a plain name matches; Unity also accepts a path such as "Parent/Child".
			return Engine.objects.Find (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.objects.Find (g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.objects.FindAll (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;
		internal int bornFrame;
		internal int serial;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public AudioSource audio {
			get { return gameObject.audio; }
		}

		public Collider collider {
			get { return gameObject.GetComponent<Collider> (); }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine);
		}

		public void StopAllCoroutines ()
		{
			Engine.StopCoroutines (this);
		}

		public void Invoke (string methodName, float time)
		{
			Engine.Invoke (this, methodName, time);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.CancelInvoke (this, methodName);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal double resumeAt;
		internal int waitFrame;
		internal bool done;
	}

	/// <summary>Positions without rotation: world = parent's world position + parent's world scale x local.</summary>
	public sealed class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
				position = world;
			}
		}

		public Vector3 position {
			get {
				if (parentTransform == null) {
					return localPosition;
				}
				return parentTransform.position + Vector3.Scale (parentTransform.lossyScale, localPosition);
			}
			set {
				if (parentTransform == null) {
					localPosition = value;
					return;
				}
				Vector3 s = parentTransform.lossyScale;
				Vector3 d = value - parentTransform.position;
				localPosition = new Vector3 (d.x / s.x, d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
			}
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}
	}
}
