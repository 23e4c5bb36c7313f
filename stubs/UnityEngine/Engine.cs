// Stand-in for the game engine's player loop: it runs the scripts' life cycle, frames, coroutines,
// invokes, triggers, destroys and level loads. The host's part: Step, Levels, Tap, PressKey,
// RegisterPrefab, KeepPrefsIn, and Reset for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The level list: Application.LoadLevel(i) builds Levels[i].</summary>
		public static readonly List<Action> Levels = new List<Action> ();

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Component> components = new List<Component> ();
		internal static int frameCount;
		internal static double time;
		internal static int levelToLoad = -1;

		static readonly List<Component> toAwake = new List<Component> ();
		static int building;
		static int serials;
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<Pending> invokes = new List<Pending> ();
		static readonly List<Pending> destroys = new List<Pending> ();
		static HashSet<long> touching = new HashSet<long> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		sealed class Pending
		{
			internal Object target;
			internal string method;
			internal double at;
		}

		public static void RegisterPrefab (string path, Func<GameObject> builder)
		{
			Resources.prefabs [path] = new Prefab { name = path.Substring (path.LastIndexOf ('/') + 1), builder = builder };
		}

		/// <summary>A touch at pixel (x, y) from the bottom left, for the next frame.</summary>
		public static void Tap (float x, float y)
		{
			Input.mousePosition = new Vector3 (x, y, 0f);
			Input.mouseDown = true;
		}

		public static void PressKey (KeyCode key)
		{
			Input.keysDown.Add (key);
		}

		/// <summary>Keeps PlayerPrefs in a file: reads it now and writes it on every change.</summary>
		public static void KeepPrefsIn (string path)
		{
			PlayerPrefs.Open (path);
		}

		/// <summary>Forgets every object, pending call and time, as a new start of the program.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) {
				DestroyNow (go);
			}
			coroutines.Clear ();
			invokes.Clear ();
			destroys.Clear ();
			touching.Clear ();
			toAwake.Clear ();
			Input.keysDown.Clear ();
			Input.mouseDown = false;
			frameCount = 0;
			time = 0;
			levelToLoad = -1;
			building = 0;
			Time.timeScale = 1f;
			PlayerPrefs.file = null;
		}

		/// <summary>One frame: Start, Update, coroutines, invokes, triggers, destroys, a level load.</summary>
		public static void Step ()
		{
			frameCount++;
			time += Time.deltaTime;
			Component[] now = components.ToArray ();
			foreach (Component c in now) {
				if (c is MonoBehaviour && !c.started && c.awoken && c.bornFrame < frameCount && Running (c)) {
					c.started = true;
					Call (c, "Start");
				}
			}
			// Only Start and Update run each frame; FixedUpdate and LateUpdate are never called,
			// unlike Unity.
			foreach (Component c in now) {
				if (c is MonoBehaviour && c.started && Running (c)) {
					Call (c, "Update");
				}
			}
			foreach (Coroutine co in coroutines.ToArray ()) {
				// A coroutine keeps running while its owner is disabled or inactive and ends only
				// when the owner is destroyed or stopped; Unity stops coroutines when the object
				// is deactivated.
				if (!co.done && co.owner && (co.waitFrame >= 0 ? frameCount > co.waitFrame : Due (co.resumeAt))) {
					Advance (co);
				}
			}
			coroutines.RemoveAll (co => co.done || !co.owner);
			foreach (Pending p in invokes.ToArray ()) {
				if (invokes.Contains (p) && Due (p.at)) {
					invokes.Remove (p);
					if (p.target) {
						Call (p.target, p.method);
					}
				}
			}
			CheckTriggers ();
			DestroyDue ();
			if (levelToLoad >= 0) {
				LoadLevel ();
			}
			Input.keysDown.Clear ();
			Input.mouseDown = false;
		}

		static bool Running (Component c)
		{
			return c && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy;
		}

		static bool Due (double at)
		{
			return time >= at - 1e-6;
		}

		internal static GameObject Build (Func<GameObject> builder)
		{
			building++;
			GameObject root;
			try {
				root = builder ();
			} finally {
				building--;
			}
			if (building == 0) {
				Component[] list = toAwake.ToArray ();
				toAwake.Clear ();
				foreach (Component c in list) {
					if (c && c.gameObject.activeInHierarchy) {
						Wake (c);
					}
				}
			}
			return root;
		}

		internal static void Added (Component c)
		{
			c.bornFrame = frameCount;
			c.serial = ++serials;
			components.Add (c);
			if (building > 0) {
				toAwake.Add (c);
			} else if (c.gameObject.activeInHierarchy) {
				Wake (c);
			}
		}

		static void Wake (Component c)
		{
			if (!c.awoken) {
				c.awoken = true;
				Call (c, "Awake");
			}
			if (c is Behaviour && ((Behaviour)c).enabled && c) {
				Call (c, "OnEnable");
			}
		}

		/// <summary>An object became active: its components wake (once) and are enabled.</summary>
		internal static void Activated (GameObject go)
		{
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.parts.ToArray ()) {
				if (!toAwake.Contains (c)) {
					Wake (c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				Activated (child.gameObject);
			}
		}

		/// <summary>Calls a method without arguments, public or not; false where there is none.</summary>
		internal static bool Call (Object target, string method, params object[] args)
		{
			Type type = target.GetType ();
			string key = type.FullName + ":" + method + ":" + args.Length;
			MethodInfo info;
			if (!methods.TryGetValue (key, out info)) {
				for (Type t = type; t != null && info == null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == method && m.GetParameters ().Length == args.Length) {
							info = m;
						}
					}
				}
				methods [key] = info;
			}
			if (info == null) {
				return false;
			}
			try {
				info.Invoke (target, args);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
			return true;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Coroutine co = new Coroutine { owner = owner, body = body };
			coroutines.Add (co);
			Advance (co);
			return co;
		}

		static void Advance (Coroutine co)
		{
			if (!co.body.MoveNext () || co.done) {
				co.done = true;
				return;
			}
			WaitForSeconds wait = co.body.Current as WaitForSeconds;
			if (wait != null) {
				co.waitFrame = -1;
				co.resumeAt = time + wait.seconds;
			} else {
				// Any yield other than WaitForSeconds, a yielded coroutine included, resumes on
				// the next frame; Unity waits for a yielded coroutine to finish.
				co.waitFrame = frameCount;
			}
		}

		internal static void StopCoroutines (MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines) {
				if (ReferenceEquals (co.owner, owner)) {
					co.done = true;
				}
			}
		}

		internal static void Invoke (MonoBehaviour target, string method, float delay)
		{
			invokes.Add (new Pending { target = target, method = method, at = time + delay });
		}

		internal static void CancelInvoke (MonoBehaviour target, string method)
		{
			invokes.RemoveAll (p => ReferenceEquals (p.target, target) && p.method == method);
		}

		internal static void DestroyLater (Object obj, float delay)
		{
			destroys.Add (new Pending { target = obj, at = time + delay });
		}

		static void DestroyDue ()
		{
			foreach (Pending p in destroys.ToArray ()) {
				if (Due (p.at)) {
					destroys.Remove (p);
					DestroyNow (p.target);
				}
			}
		}

		static void DestroyNow (Object obj)
		{
			// Destroying calls neither OnDisable nor OnDestroy, unlike Unity.
			if (!obj) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				c.destroyed = true;
				c.gameObject.parts.Remove (c);
				components.Remove (c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				DestroyNow (child.gameObject);
			}
			foreach (Component c in go.parts) {
				c.destroyed = true;
				components.Remove (c);
			}
			go.destroyed = true;
			objects.Remove (go);
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove (go.transform);
			}
		}

		static void LoadLevel ()
		{
			int level = levelToLoad;
			levelToLoad = -1;
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.keepOnLoad && go.transform.parent == null) {
					DestroyNow (go);
				}
			}
			Application.loadedLevel = level;
			Build (() => {
				Levels [level] ();
				return null;
			});
			DestroyDue ();
		}

		/// <summary>Two enabled colliders that begin to overlap each get OnTriggerEnter(other).</summary>
		static void CheckTriggers ()
		{
			// Only OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit, and no Rigidbody
			// is needed, unlike Unity.
			List<Collider> live = new List<Collider> ();
			foreach (Component c in components) {
				Collider col = c as Collider;
				if (col != null && Running (col)) {
					live.Add (col);
				}
			}
			HashSet<long> overlapping = new HashSet<long> ();
			List<Collider> entered = new List<Collider> ();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					if (live [i].Overlaps (live [j])) {
						long key = (long)live [i].serial << 32 | (uint)live [j].serial;
						overlapping.Add (key);
						if (!touching.Contains (key)) {
							entered.Add (live [i]);
							entered.Add (live [j]);
						}
					}
				}
			}
			touching = overlapping;
			for (int k = 0; k < entered.Count; k += 2) {
				SendTrigger (entered [k], entered [k + 1]);
				SendTrigger (entered [k + 1], entered [k]);
			}
		}

		static void SendTrigger (Collider self, Collider other)
		{
			if (!self || !other) {
				return;
			}
			foreach (Component c in self.gameObject.parts.ToArray ()) {
				if (c is MonoBehaviour && c) {
					Call (c, "OnTriggerEnter", other);
				}
			}
		}
	}
}
