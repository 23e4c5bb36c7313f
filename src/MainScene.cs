/*
 * Builds level 0 as an object tree under UIRoot and registers a builder for each prefab path the
 * scripts load, so every load of a path makes fresh objects. Build registers the prefabs first. It
 * then makes the camera, UIRoot, the tagged manager objects, the spawner and the edge colliders,
 * and the main menu last. The engine wraps a level build and wakes its scripts only after Build
 * returns, so fields wired between creations are already set when Awake runs. The helpers Root,
 * Child, Label and Box reduce every object to a name, a parent-relative pixel position and the few
 * components the scripts use.
 */
using UnityEngine;

/// <summary>
/// The game's start: builds level 0's objects and registers the prefabs that the scripts load by
/// path, with just the components and wired fields that the scripts look up. Sizes and positions
/// are in UIRoot pixels; the screen is 480 x 800 with the origin at its centre.
/// </summary>
public static class MainScene
{
	const int StagesPerPanel = 20;

	/// <summary>Level 0, in the order the engine starts its objects.</summary>
	public static void Build ()
	{
		// This runs again each time level 0 loads; entries are keyed by path, so a later
		// registration replaces the earlier one instead of adding a second.
		RegisterPrefabs ();

		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera> ();
		cam.AddComponent<UICamera> ();
		cam.AddComponent<AudioSource> ();

		GameObject root = new GameObject ("UIRoot");
		root.AddComponent<UIRoot> ();
		// A scale of 2/800 fits the 800-pixel screen height into 2 world units: a child at local y
		// 400 sits at world y 1.
		root.transform.localScale = new Vector3 (2f / 800f, 2f / 800f, 2f / 800f);

		GameObject gameManager = new GameObject ("GameManager");
		gameManager.tag = "GameManager";
		gameManager.AddComponent<GameManager> ();

		GameObject sound = new GameObject ("SoundManager");
		sound.tag = "SoundManager";
		sound.AddComponent<AudioSource> ();
		SoundManager soundManager = sound.AddComponent<SoundManager> ();
		soundManager.btnPressed = Clip ("btnPressed");
		soundManager.zombieSquashed = Clip ("zombieSquashed");
		soundManager.run = Clip ("run");
		soundManager.gameLost = Clip ("gameLost");
		soundManager.gameWin = Clip ("gameWin");
		soundManager.playerHit1 = Clip ("playerHit1");
		soundManager.playerHit2 = Clip ("playerHit2");
		soundManager.playerHit3 = Clip ("playerHit3");

		// SkullEyes is deactivated before Build returns, so its SelfDisable is not woken with the
		// rest of the level; it wakes the first time it is set active.
		GameObject skullEyes = Child ("SkullEyes", root, 0, 0);
		skullEyes.AddComponent<SelfDisable> ().disableAfterInterval = 1f;
		skullEyes.SetActive (false);
		GameObject spawner = new GameObject ("EnemySpawner");
		spawner.tag = "EnemySpawner";
		// All three spawner components share this one SkullEyes object.
		spawner.AddComponent<EnemySpawner> ().skullEyes = skullEyes;
		spawner.AddComponent<EnemySpawnerForSurvivalMode> ().skullEyes = skullEyes;
		spawner.AddComponent<EnemySpawnerForTimeTrialMode> ().skullEyes = skullEyes;

		new GameObject ("InputManager").AddComponent<InputManager> ()._uiCam = camera;
		new GameObject ("GoogleMobileAdsObj").AddComponent<GoogleMobileAdsImplement> ();
		new GameObject ("GoogleAnalyticsV3").AddComponent<GoogleAnalyticsV3> ();
		leaderboard_implementation leaderboard = new GameObject ("leaderboard_implementation").AddComponent<leaderboard_implementation> ();
		// These are 26 placeholder IDs, ACHIEVEMENT_ID_0 to ACHIEVEMENT_ID_25.
		leaderboard.achievments = new string[26];
		for (int i = 0; i < leaderboard.achievments.Length; i++) {
			leaderboard.achievments [i] = "ACHIEVEMENT_ID_" + i;
		}

		// The die line spans the full 480-pixel width, 330 below the centre; the walls stand at x
		// -235 and 235, 5 pixels inside the 240-pixel half width.
		Box (Child ("DiePosition", root, 0, -330), "DiePosition", 480, 10);
		Box (Child ("BoundryLeft", root, -235, 0), "Boundry", 10, 800);
		Box (Child ("BoundryRight", root, 235, 0), "Boundry", 10, 800);
		// Added last, as a child of UIRoot, so it sits at the screen centre.
		Child ("MainMenu", root, 0, 0).AddComponent<MainMenuUIController> ();
	}

	static void RegisterPrefabs ()
	{
		Engine.RegisterPrefab ("UI/MainMenu", () => Root<MainMenuUIController> ("MainMenu"));
		Engine.RegisterPrefab ("UI/Help", () => Root<Help> ("Help"));
		Engine.RegisterPrefab ("UI/PausedMenu", () => Root<PausedMenu> ("PausedMenu"));
		Engine.RegisterPrefab ("UI/GameOver", () => Root<GameOver> ("GameOver"));
		Engine.RegisterPrefab ("UI/GameCompleted", () => Root<GameCompleted> ("GameCompleted"));
		Engine.RegisterPrefab ("UI/ExitMenu", () => Root<ExitMenu> ("ExitMenu"));
		Engine.RegisterPrefab ("UI/Store", Store);
		Engine.RegisterPrefab ("UI/ModeSelector", ModeSelector);
		Engine.RegisterPrefab ("UI/SettingsMenu", SettingsMenu);
		Engine.RegisterPrefab ("UI/Stages_StoryMode", Stages);
		Engine.RegisterPrefab ("UI/GamePlayUI", GamePlayUI);
		// Paths Zombies/EZ_01 to Zombies/EZ_09 map to zombie types 1 to 9.
		for (int type = 1; type <= 9; type++) {
			// A fresh copy is made on each pass. The lambdas run later, and if they captured the
			// loop variable itself, every one would see its final value, 10.
			int zombieType = type;
			Engine.RegisterPrefab ("Zombies/EZ_0" + type, () => Zombie ("EZ_0" + zombieType, zombieType));
		}
		// The friendly zombie uses type 0.
		Engine.RegisterPrefab ("FriendlyZombie/FZ_00", () => Zombie ("FZ_00", 0));
		Engine.RegisterPrefab ("UI/Combo", () => {
			// A SelfDestroy with a 0.5-second delay, plus a label for the combo text.
			GameObject combo = Root<SelfDestroy> ("Combo");
			combo.GetComponent<SelfDestroy> ().timeDelay = 0.5f;
			combo.AddComponent<UILabel> ();
			return combo;
		});
		Engine.RegisterPrefab ("UI/Noooo", () => Fading ("Noooo", 0.5f));
		Engine.RegisterPrefab ("UI/NotEnoughCoins", () => Fading ("NotEnoughCoins", 1f));
		Engine.RegisterPrefab ("UI/FinalWaveGenerator", () => Fading ("FinalWaveGenerator", 1f));
		Engine.RegisterPrefab ("UI/Rolling", () => {
			// An empty object that only carries the Rolling tag.
			GameObject rolling = new GameObject ("Rolling");
			rolling.tag = "Rolling";
			return rolling;
		});
		Engine.RegisterPrefab ("UI/HeavyCurrent", () => {
			// Tagged Current, with a 480 by 660 collider that covers the full screen width.
			GameObject current = Fading ("HeavyCurrent", 0.5f);
			current.tag = "Current";
			current.AddComponent<Collider> ().size = new Vector3 (480, 660, 0);
			return current;
		});
	}

	static GameObject Store ()
	{
		GameObject root = Root<Store> ("Store");
		Store store = root.GetComponent<Store> ();
		store.lbl_totalCoins = Label ("TotalCoins", root, 0, 250);
		store.lbl_meat = Label ("Meat", root, -150, 60);
		store.lbl_current = Label ("Current", root, 0, 60);
		store.lbl_airStrikes = Label ("AirStrikes", root, 150, 60);
		// The buttons run meat, current, air strikes, from x -150 to 150, matching the labels
		// above them at y 60.
		store.btns = new Transform[] {
			Child ("BtnMeat", root, -150, 0).transform,
			Child ("BtnCurrent", root, 0, 0).transform,
			Child ("BtnAirStrikes", root, 150, 0).transform
		};
		return root;
	}

	static GameObject ModeSelector ()
	{
		GameObject root = Root<ModeSelectorUIController> ("ModeSelector");
		// Index 0 is TimeTrial and index 1 is Survival.
		root.GetComponent<ModeSelectorUIController> ().btnSprite = new UIButton[] {
			Child ("TimeTrial", root, 0, -100).AddComponent<UIButton> (),
			Child ("Survival", root, 0, 0).AddComponent<UIButton> ()
		};
		return root;
	}

	static GameObject SettingsMenu ()
	{
		GameObject root = Root<SettingsMenu> ("SettingsMenu");
		SettingsMenu settings = root.GetComponent<SettingsMenu> ();
		// Three buttons in a row at y -200, 100 pixels apart.
		settings.btn_music = Child ("Music", root, -100, -200).AddComponent<UIButton> ();
		settings.btn_sound = Child ("Sound", root, 0, -200).AddComponent<UIButton> ();
		settings.btn_vibration = Child ("Vibration", root, 100, -200).AddComponent<UIButton> ();
		return root;
	}

	/// <summary>Three panels 500 apart, 20 stage buttons each in rows of four.</summary>
	static GameObject Stages ()
	{
		GameObject root = Root<StoryMode_Stages> ("Stages_StoryMode");
		StoryMode_Stages stages = root.GetComponent<StoryMode_Stages> ();
		// The left and right arrows sit near the bottom corners, at x -200 and 200.
		stages.btns = new GameObject[] { Child ("Left", root, -200, -330), Child ("Right", root, 200, -330) };
		stages.panels = new GameObject[3];
		for (int p = 0; p < stages.panels.Length; p++) {
			// Panel p starts at x 500p, giving 0, 500 and 1000, so only the first panel is on
			// screen at first.
			GameObject panel = Child ("Panel" + (p + 1), root, 500 * p, 0);
			TweenPosition tween = panel.AddComponent<TweenPosition> ();
			// The tween is 0.05 seconds long and starts disabled, so nothing moves until it is
			// enabled.
			tween.duration = 3f / 60f;
			tween.enabled = false;
			stages.panels [p] = panel;
			for (int i = 0; i < StagesPerPanel; i++) {
				// Stage numbers run from 1 to 60 across the panels: panel index 1, slot 5 gives
				// 1*20+5+1 = 26.
				int index = p * StagesPerPanel + i + 1;
				// Four columns 100 apart and five rows: slot 5 (column 1, row 1) lands at (-50,
				// 100), and slot 19 (column 3, row 4) at (150, -200).
				GameObject stage = Child ("Stage" + index, panel, -150 + 100 * (i % 4), 200 - 100 * (i / 4));
				stage.AddComponent<UIButton> ();
				StageClicked clicked = stage.AddComponent<StageClicked> ();
				clicked.stageIndex = index;
				UILabel number = Label ("Number", stage, 0, 0);
				number.text = index.ToString ();
				clicked.lblIndex = number.gameObject;
				clicked.stars = new GameObject[3];
				for (int s = 0; s < clicked.stars.Length; s++) {
					// Three stars at x -25, 0 and 25 below the number, all hidden at first.
					clicked.stars [s] = Child ("Star" + (s + 1), stage, -25 + 25 * s, -35);
					clicked.stars [s].SetActive (false);
				}
			}
		}
		return root;
	}

	static GameObject GamePlayUI ()
	{
		GameObject root = Root<GamePlayUI> ("GamePlayUI");
		GamePlayUI ui = root.GetComponent<GamePlayUI> ();
		ui.lbl_score = Label ("Score", root, -180, 370);
		ui.lbl_level = Label ("Level", root, 0, 370);
		// The level and time labels share the top-centre spot, and both start hidden.
		ui.lbl_level.gameObject.SetActive (false);
		ui.lbl_time = Label ("Time", root, 0, 370);
		ui.lbl_time.gameObject.SetActive (false);
		// The wave field takes a UISlider, not a label.
		ui.lbl_waveNo = Child ("Wave", root, 180, 370).AddComponent<UISlider> ();
		ui.lifes = new UISprite[3];
		for (int i = 0; i < ui.lifes.Length; i++) {
			// The lives sit at x 140, 180 and 220, one row below the score.
			ui.lifes [i] = Child ("Life" + (i + 1), root, 140 + 40 * i, 330).AddComponent<UISprite> ();
		}
		ui.meatWala = PowerUp ("Meat", root, -100);
		ui.currentWala = PowerUp ("Current", root, 0);
		ui.bombWala = PowerUp ("AirStrike", root, 100);
		return root;
	}

	static UISprite PowerUp (string name, GameObject root, float x)
	{
		// Each power-up sits on the bottom row at y -370 with a 60 by 40 collider; the caller
		// keeps the returned sprite.
		GameObject button = Child (name, root, x, -370);
		button.AddComponent<Collider> ().size = new Vector3 (60, 40, 0);
		return button.AddComponent<UISprite> ();
	}

	/// <summary>A falling creature; the spawner sets its tag, lane and speed.</summary>
	static GameObject Zombie (string name, int zombieType)
	{
		GameObject zombie = new GameObject (name);
		// The type goes on ZombieMovement; the tag, lane and speed are left for the spawner to
		// set.
		ZombieMovement movement = zombie.AddComponent<ZombieMovement> ();
		movement.zombieType = zombieType;
		zombie.AddComponent<UISprite> ();
		zombie.AddComponent<UISpriteAnimation> ();
		zombie.AddComponent<TweenAlpha> ().enabled = false;
		zombie.AddComponent<Collider> ().size = new Vector3 (40, 60, 0);
		// Blood is a hidden child, reached through movement.blood.
		movement.blood = Child ("Blood", zombie, 0, 0);
		movement.blood.SetActive (false);
		return zombie;
	}

	static GameObject Fading (string name, float seconds)
	{
		GameObject root = Root<SelfDestroy> (name);
		root.GetComponent<SelfDestroy> ().timeDelay = seconds;
		return root;
	}

	static GameObject Root<T> (string name) where T : Component
	{
		// A root has no parent, and Instantiate later moves it and renames it to the prefab's
		// name.
		GameObject root = new GameObject (name);
		root.AddComponent<T> ();
		return root;
	}

	static GameObject Child (string name, GameObject parent, float x, float y)
	{
		GameObject child = new GameObject (name);
		// The parent is set first and the local position second. The parent setter keeps the world
		// position, so setting localPosition afterwards makes x and y parent-relative. In the
		// other order, x and y would be taken as world coordinates.
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3 (x, y, 0);
		child.transform.localScale = new Vector3 (1, 1, 1);
		return child;
	}

	static UILabel Label (string name, GameObject parent, float x, float y)
	{
		return Child (name, parent, x, y).AddComponent<UILabel> ();
	}

	static void Box (GameObject go, string tag, float width, float height)
	{
		go.tag = tag;
		go.AddComponent<Collider> ().size = new Vector3 (width, height, 0);
	}

	static AudioClip Clip (string name)
	{
		// The clip carries only a name.
		AudioClip clip = new AudioClip ();
		clip.name = name;
		return clip;
	}
}
