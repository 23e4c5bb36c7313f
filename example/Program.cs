// Plays the game from typed commands, one a line, doing the host's part: it sets the level list,
// loads level 0, keeps the saved settings in prefs.txt and runs frames. See README.md.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Set by Application.quitting or by the quit command; both the read loop and Frames check it,
	/// so a quit during a long wait stops stepping at once.
	/// </summary>
	static bool quit;

	static void Main ()
	{
		// Prefs are read before level 0 is requested, so scripts that wake in the first Step
		// already see the saved settings.
		Engine.KeepPrefsIn ("prefs.txt");
		Engine.Levels.Add (MainScene.Build);
		Application.quitting += () => quit = true;
		Application.LoadLevel (0);
		// Step loads a requested level at the end of its frame, so this first Step makes level 0
		// before any command is read.
		Engine.Step ();
		string line;
		while (!quit && (line = Console.ReadLine ()) != null) {
			// Null separators split on any whitespace, and empty entries are dropped, so "tap  12
			// 40" gives three words.
			string[] words = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			Console.WriteLine ("> " + line.Trim ());
			switch (words [0]) {
			case "wait":
				// Seconds become frames at 60 per second, rounded: "wait 0.25" steps 15 frames.
				Frames ((int)Math.Round (Number (words [1]) * 60));
				break;
			case "frames":
				Frames (int.Parse (words [1]));
				break;
			case "click":
				GameObject target = GameObject.Find (words [1]);
				if (target == null) {
					Console.WriteLine ("no active object named " + words [1]);
				} else {
					// No frame is stepped here, so Start on any object the call creates waits for
					// the next command that steps.
					target.SendMessage (words [2]);
				}
				break;
			case "tap":
				Engine.Tap (Number (words [1]), Number (words [2]));
				// Tap sets input for one frame only: this Step sees it, and Step clears it at its
				// end.
				Engine.Step ();
				break;
			case "key":
				// Whatever word follows "key", the key sent is always Escape.
				Engine.PressKey (KeyCode.Escape);
				Engine.Step ();
				break;
			case "show":
				Show (GameObject.Find ("UIRoot").transform, "");
				break;
			case "quit":
				quit = true;
				break;
			default:
				Console.WriteLine ("commands: wait S, frames N, click OBJECT METHOD, tap X Y, key escape, show, quit");
				break;
			}
		}
	}

	static float Number (string word)
	{
		// The invariant culture makes a decimal point parse the same on any system locale.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static void Frames (int count)
	{
		for (int i = 0; i < count && !quit; i++) {
			Engine.Step ();
		}
	}

	/// <summary>Each active object under t, with what a player would see of it.</summary>
	static void Show (Transform t, string indent)
	{
		for (int i = 0; i < t.childCount; i++) {
			GameObject go = t.GetChild (i).gameObject;
			// An inactive object is skipped together with its whole subtree.
			if (!go.activeSelf) {
				continue;
			}
			Vector3 p = Camera.main.WorldToScreenPoint (go.transform.position);
			// The position is the world position turned into screen pixels by the main camera and
			// rounded; an untagged object shows no tag.
			string text = indent + go.name + (go.tag == "Untagged" ? "" : " [" + go.tag + "]") + " at " + Math.Round (p.x) + "," + Math.Round (p.y);
			UILabel label = go.GetComponent<UILabel> ();
			if (label != null) {
				text += " text \"" + label.text.Replace ("\n", " ") + "\"";
			}
			UISprite sprite = go.GetComponent<UISprite> ();
			if (sprite != null) {
				// A sprite reads as grey when its red channel is below 1.
				text += (sprite.spriteName == "" ? "" : " sprite " + sprite.spriteName) + (sprite.color.r < 1f ? " grey" : "");
			}
			UIButton button = go.GetComponent<UIButton> ();
			if (button != null) {
				text += " button " + button.normalSprite;
			}
			UISlider slider = go.GetComponent<UISlider> ();
			if (slider != null) {
				text += " value " + slider.value.ToString ("0.##", CultureInfo.InvariantCulture);
			}
			Collider collider = go.GetComponent<Collider> ();
			if (collider != null && !collider.enabled) {
				text += " (collider off)";
			}
			Console.WriteLine (text);
			Show (go.transform, indent + "  ");
		}
	}
}
