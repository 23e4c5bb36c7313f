// Stand-in for the game engine's services (UnityEngine): time, input, resources, saved settings,
// the application, sound, the camera and physics, as far as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;

		/// <summary>Frames are 1/60 s of real time, scaled.</summary>
		public static float deltaTime {
			get { return timeScale / 60f; }
		}
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		internal static bool mouseDown;
		public static Vector3 mousePosition;

		public static bool GetKeyDown (KeyCode key)
		{
			return keysDown.Contains (key);
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && mouseDown;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object> ();

		public static Object Load (string path)
		{
			Object prefab;
			prefabs.TryGetValue (path, out prefab);
			return prefab;
		}
	}

	/// <summary>Saved settings: in memory, and in a file where the host keeps them.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();
		internal static string file;

		internal static void Open (string path)
		{
			file = path;
			values.Clear ();
			if (File.Exists (path)) {
				foreach (string line in File.ReadAllLines (path)) {
					int eq = line.LastIndexOf ('=');
					values [line.Substring (0, eq)] = int.Parse (line.Substring (eq + 1));
				}
			}
		}

		public static int GetInt (string key)
		{
			return GetInt (key, 0);
		}

		public static int GetInt (string key, int defaultValue)
		{
			int value;
			return values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
			if (file != null) {
				List<string> lines = new List<string> ();
				foreach (KeyValuePair<string, int> pair in values) {
					lines.Add (pair.Key + "=" + pair.Value);
				}
				File.WriteAllLines (file, lines);
			}
		}

		public static bool HasKey (string key)
		{
			return values.ContainsKey (key);
		}

		public static void DeleteAll ()
		{
			values.Clear ();
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		/// <summary>Raised by Quit; the host ends there.</summary>
		public static event Action quitting;

		/// <summary>At the end of the frame every object not kept is destroyed and level i built.</summary>
		public static void LoadLevel (int index)
		{
			Engine.levelToLoad = index;
		}

		public static void OpenURL (string url)
		{
			Debug.Log ("[url] open " + url);
		}

		public static void Quit ()
		{
			Debug.Log ("[app] quit");
			if (quitting != null) {
				quitting ();
			}
		}
	}

	public static class Handheld
	{
		public static void Vibrate ()
		{
			Debug.Log ("[device] vibrate");
		}
	}

	public static class Screen
	{
		public const int width = 480;
		public const int height = 800;
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public float volume = 1f;

		public void PlayOneShot (AudioClip clip)
		{
			Debug.Log ("[sound] " + clip.name);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	/// <summary>An orthographic camera of size 1 at the origin, over the 480 x 800 screen.</summary>
	public sealed class Camera : Behaviour
	{
		const float PixelsPerUnit = Screen.height / 2f;

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				return go == null ? null : go.GetComponent<Camera> ();
			}
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			return new Vector3 (p.x * PixelsPerUnit + Screen.width / 2f, p.y * PixelsPerUnit + Screen.height / 2f, p.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			return new Vector3 ((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, p.z);
		}

		public Ray ScreenPointToRay (Vector3 p)
		{
			return new Ray { origin = ScreenToWorldPoint (p) };
		}
	}

	/// <summary>A box of size (local units, scaled by the world scale) around the transform.</summary>
	public class Collider : Behaviour
	{
		public Vector3 size;

		Vector3 HalfExtent ()
		{
			Vector3 s = Vector3.Scale (transform.lossyScale, size);
			return new Vector3 (Math.Abs (s.x) / 2f, Math.Abs (s.y) / 2f, 0f);
		}

		internal bool Overlaps (Collider other)
		{
			Vector3 d = transform.position - other.transform.position;
			Vector3 a = HalfExtent ();
			Vector3 b = other.HalfExtent ();
			return Math.Abs (d.x) < a.x + b.x && Math.Abs (d.y) < a.y + b.y;
		}

		internal bool Holds (Vector3 p)
		{
			Vector3 d = p - transform.position;
			Vector3 h = HalfExtent ();
			return Math.Abs (d.x) <= h.x && Math.Abs (d.y) <= h.y;
		}
	}

	public static class Physics
	{
		/// <summary>The newest enabled collider of an active object whose box holds the ray's x and y.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			for (int i = Engine.components.Count - 1; i >= 0; i--) {
				Collider c = Engine.components [i] as Collider;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.Holds (ray.origin)) {
					hit.transform = c.transform;
					return true;
				}
			}
			return false;
		}
	}
}
