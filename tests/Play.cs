// Test helper: starts the game as the example does, on a fresh engine and fresh saved settings,
// and plays it: frames, NGUI button presses, taps and the back key. The console is captured.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	readonly StringWriter console = new StringWriter ();
	readonly TextWriter original = Console.Out;

	protected Play ()
	{
		Console.SetOut (console);
		NewStart ();
	}

	/// <summary>A new start of the program, with no saved settings unless a file is kept.</summary>
	protected static void NewStart ()
	{
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		// The scripts' static fields are as they were compiled.
		foreach (Type type in typeof (GameManager).Assembly.GetTypes ()) {
			if (type.Namespace == null && typeof (MonoBehaviour).IsAssignableFrom (type)) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!field.IsLiteral && !field.IsInitOnly) {
						field.SetValue (null, field.FieldType.IsValueType ? Activator.CreateInstance (field.FieldType) : null);
					}
				}
			}
		}
		if (Engine.Levels.Count == 0) {
			Engine.Levels.Add (MainScene.Build);
		}
	}

	/// <summary>Loads level 0 and runs its first frames.</summary>
	protected void Start ()
	{
		Application.LoadLevel (0);
		Wait (0.1f);
	}

	public void Dispose ()
	{
		Console.SetOut (original);
	}

	/// <summary>What the game printed since the last call.</summary>
	protected string Output ()
	{
		string text = console.ToString ();
		console.GetStringBuilder ().Clear ();
		return text;
	}

	protected static void Wait (float seconds)
	{
		for (int i = 0; i < Math.Round (seconds * 60); i++) {
			Engine.Step ();
		}
	}

	/// <summary>The tap on an NGUI button wired to method, then a frame.</summary>
	protected static void Click (string name, string method)
	{
		GameObject target = GameObject.Find (name);
		Assert.True (target, name + " is not on screen");
		target.SendMessage (method);
		Engine.Step ();
	}

	protected static void Tap (GameObject target)
	{
		Vector3 p = Camera.main.WorldToScreenPoint (target.transform.position);
		Engine.Tap (p.x, p.y);
		Engine.Step ();
	}

	protected static void Back ()
	{
		Engine.PressKey (KeyCode.Escape);
		Engine.Step ();
	}

	protected static bool Shown (string name)
	{
		return GameObject.Find (name);
	}

	protected static T Find<T> () where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T> ();
	}

	/// <summary>From the main menu through the store to the mode selector.</summary>
	protected static void OpenModeSelector ()
	{
		Click ("MainMenu", "PlayBtn");
		Wait (0.5f);
		Click ("Store", "Btn_Play");
	}

	/// <summary>From the main menu through the mode selector into story stage n.</summary>
	protected static void StartStory (int stage)
	{
		OpenModeSelector ();
		Click ("ModeSelector", "StoryMode");
		Wait (0.6f);
		Click ("Stage" + stage, "StageBtnClicked");
		Wait (0.1f);
	}

	/// <summary>Taps each living hostile creature on screen, a frame at a time, until done or the time is up.</summary>
	protected static bool KillAll (Func<bool> done, float maxSeconds)
	{
		for (int frame = 0; frame < maxSeconds * 60 && !done (); frame++) {
			GameObject target = Array.Find (GameObject.FindGameObjectsWithTag ("Zombie"), Alive)
			                    ?? Array.Find (GameObject.FindGameObjectsWithTag ("Hand"), Alive);
			if (target != null) {
				Tap (target);
			} else {
				Engine.Step ();
			}
		}
		return done ();
	}

	protected static bool Alive (GameObject creature)
	{
		string sprite = creature.GetComponent<UISprite> ().spriteName;
		return OnScreen (creature) && sprite != "die_00" && sprite != "skeleton";
	}

	protected static bool OnScreen (GameObject go)
	{
		float y = Camera.main.WorldToScreenPoint (go.transform.position).y;
		return y > 0 && y < 800;
	}
}
