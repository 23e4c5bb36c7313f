/*
 * Runs one round of play. It records the play mode, counts kills and lives, and decides when a
 * round ends. LoadStage builds the gameplay UI and starts the spawner for the chosen mode. Kills
 * and hits arrive through ZombieKilledCounter and RemainingLives, which test the stage total and
 * open the GameOver or GameCompleted prefab under UIRoot. Restart and Next clear tagged objects,
 * reset counters and spawn again. Each mode branch keys on sel_mode, so LoadStage must run before
 * the other calls.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
		[HideInInspector]
		public int totalWaves;
		[HideInInspector]
		public int zombieKilled;
		[HideInInspector]
		public int friendlyZombieKilled;
		[HideInInspector]
		public int zombieInSingleWave;

		[HideInInspector]
		public bool isGameStarts;
		[HideInInspector]
		public bool isGamePause;
		[HideInInspector]
		public bool isGameOver;

		/// <summary>
		/// Starting lives. The completion test counts 3 - totalLives as lives lost, so it assumes
		/// lives start at 3, and Restart and Next reset them to 3.
		/// </summary>
		[HideInInspector]
		public int totalLives = 3;

		[HideInInspector]
		public int selectedStageStoryMode;

		private EnemySpawner _refEnemySpawner;
		private EnemySpawnerForSurvivalMode _refEnemySpawnerForSurvivalMode;
		private EnemySpawnerForTimeTrialMode _refEnemySpawnerForTimeTrialMode;
		/// <summary>
		/// Play mode: 1 uses EnemySpawner with a stage number, 2 uses EnemySpawnerForSurvivalMode
		/// and 3 uses EnemySpawnerForTimeTrialMode.
		/// </summary>
		public int sel_mode;
		private GamePlayUI _refGamePlayUI;
		private SoundManager _refSoundManager;

		void Start ()
		{
				// Keeps the screen from sleeping during play. A cached spawner stays null when its
				// component is not in the scene, so later calls look the spawner up again.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				_refEnemySpawner = FindObjectOfType<EnemySpawner> ();
				_refEnemySpawnerForSurvivalMode = FindObjectOfType<EnemySpawnerForSurvivalMode> ();
				_refEnemySpawnerForTimeTrialMode = FindObjectOfType<EnemySpawnerForTimeTrialMode> ();
				isGameStarts = true;

		}

		void Update ()
		{
		}

		/// <summary>
		/// Handles modes 2 and 3; any other value only records sel_mode. The UI is built with that
		/// mode's layout before the spawner on the object tagged EnemySpawner is started, and the
		/// screen is logged only when an analytics component exists.
		/// </summary>
		public void LoadStage (int mode)
		{
				GoogleAnalyticsV3 _refGoogleAnalytics = FindObjectOfType<GoogleAnalyticsV3> ();

				sel_mode = mode;

				if (mode == 2) {
						GamePlayUIGenerator (2);

						if (GameObject.FindGameObjectWithTag ("EnemySpawner")) {
								GameObject.FindGameObjectWithTag ("EnemySpawner").GetComponent<EnemySpawnerForSurvivalMode> ().ZombieSpawner ();
						}
						if (_refGoogleAnalytics != null) {
								_refGoogleAnalytics.LogScreen ("SmackZombiesFree_SurvivalMode");
						}
				}

				if (mode == 3) {
						GamePlayUIGenerator (3);

						if (GameObject.FindGameObjectWithTag ("EnemySpawner")) {
								GameObject.FindGameObjectWithTag ("EnemySpawner").GetComponent<EnemySpawnerForTimeTrialMode> ().ZombieSpawner ();
						}
						if (_refGoogleAnalytics != null) {
								_refGoogleAnalytics.LogScreen ("SmackZombiesFree_TimeTrail");
						}
				}
		}

		/// <summary>
		/// Story entry. It stores the stage so Restart, Next and GameCompleted can reuse it, builds
		/// the UI in mode 1 layout and spawns that stage. _refEnemySpawner is refreshed because
		/// Restart and RemainingLives read the cached reference.
		/// </summary>
		public void LoadStage (int mode, int levelNumber)
		{
				sel_mode = mode;
				selectedStageStoryMode = levelNumber;
				GamePlayUIGenerator ();

				_refEnemySpawner = FindObjectOfType<EnemySpawner> ();
				if (GameObject.FindGameObjectWithTag ("EnemySpawner")) {
						GameObject.FindGameObjectWithTag ("EnemySpawner").GetComponent<EnemySpawner> ().ZombieSpawner (levelNumber);
				}
		
				GoogleAnalyticsV3 _refGoogleAnalytics = FindObjectOfType<GoogleAnalyticsV3> ();

				if (_refGoogleAnalytics != null) {
						_refGoogleAnalytics.LogScreen ("SmackZombiesFree_StoryMode :  Stage : " + levelNumber);
						_refGoogleAnalytics.LogEvent (new EventHitBuilder ()
				                             .SetEventCategory ("SmackZombiesFree_StoryMode : ")
				                             .SetEventAction ("  " + levelNumber)
				                             .SetEventValue (levelNumber));

				}



		}

		/// <summary>
		/// Called for each kill. The spawner is fetched by tag on every call, so the reference
		/// always matches the object in the current scene.
		/// </summary>
		public void ZombieKilledCounter ()
		{


				zombieKilled++;


				if (sel_mode == 1) {
						_refEnemySpawner = GameObject.FindGameObjectWithTag ("EnemySpawner").GetComponent<EnemySpawner> ();
				} else if (sel_mode == 2) {
						_refEnemySpawnerForSurvivalMode = GameObject.FindGameObjectWithTag ("EnemySpawner").GetComponent<EnemySpawnerForSurvivalMode> ();
				}
				
				else if (sel_mode == 3) {
						_refEnemySpawnerForTimeTrialMode = GameObject.FindGameObjectWithTag ("EnemySpawner").GetComponent<EnemySpawnerForTimeTrialMode> ();
				}

				if (sel_mode == 1) {
						if (_refEnemySpawner != null && sel_mode == 1) {
								// The stage completes when every zombie is accounted for by kills,
								// friendly kills and lives lost. Example: 20 in the stage, 15
								// kills, 3 friendly and 1 life left gives 15 + 3 + 2 = 20. This
								// test uses exact equality, not the <= used elsewhere.
								if (_refEnemySpawner.totalZombiesInSeledtedLevel == zombieKilled + friendlyZombieKilled + (3 - totalLives)) {
										GameCompleted ();
								} else if (!_refEnemySpawner.isLastWave) {
										_refEnemySpawner.StopZombieGenerationCoroutineAndRestartZombieGeneration ();
								}
						}


						if (_refEnemySpawnerForSurvivalMode != null && sel_mode == 2) {
								Debug.Log ("sel_mode : " + sel_mode);

						}

				}



		}


		/// <summary>
		/// Clears every object tagged Zombie, Neighbours or Hand, then replays the same mode from
		/// the start. Story mode respawns the same selectedStageStoryMode, not the next stage.
		/// </summary>
		public void Restart ()
		{



				GameObject[] zombies = GameObject.FindGameObjectsWithTag ("Zombie");
				for (int i = 0; i < zombies.Length; i++) {
						Destroy (zombies [i]);
				}

				GameObject[] neighbours = GameObject.FindGameObjectsWithTag ("Neighbours");
				for (int i = 0; i < neighbours.Length; i++) {
						Destroy (neighbours [i]);
				}

				GameObject[] hands = GameObject.FindGameObjectsWithTag ("Hand");
				for (int i = 0; i < hands.Length; i++) {
						Destroy (hands [i]);
				}



				totalLives = 3;
				if (FindObjectOfType<GamePlayUI> ()) {
						_refGamePlayUI = FindObjectOfType<GamePlayUI> ();
				}
				// The kill counters, the flags and the UI's wave, score, timer and lives are reset
				// only when a GamePlayUI is found.
				if (_refGamePlayUI != null) {
						_refGamePlayUI.currentWave = 0;
						_refGamePlayUI.currScore = 0;
						_refGamePlayUI.counter_time = 0f;
						_refGamePlayUI.remainingLifes = 3;

						friendlyZombieKilled = 0;
						zombieKilled = 0;
			
						isGameStarts = true;
						isGamePause = false;
						isGameOver = false;
			
				}


				if (sel_mode == 1) {
						if (_refEnemySpawner != null) {
								_refEnemySpawner.LevelReseter ();
								_refEnemySpawner.counter = 0;
								_refEnemySpawner.ZombieSpawner (selectedStageStoryMode);
						}
			
			
						isGameStarts = true;
						isGamePause = false;
						isGameOver = false;
				} else if (sel_mode == 2) {
						if (_refEnemySpawnerForSurvivalMode != null) {
								_refEnemySpawnerForSurvivalMode.LevelReseter ();
								_refEnemySpawnerForSurvivalMode.counter = 0;
								_refEnemySpawnerForSurvivalMode.ZombieSpawner ();
						}
			
			
						isGameStarts = true;
						isGamePause = false;
						isGameOver = false;
				} else if (sel_mode == 3) {
						if (_refEnemySpawnerForTimeTrialMode != null) {
								_refEnemySpawnerForTimeTrialMode.LevelReseter ();
								_refEnemySpawnerForTimeTrialMode.counter = 0;
								_refEnemySpawnerForTimeTrialMode.ZombieSpawner ();
						}
			
			
						isGameStarts = true;
						isGamePause = false;
						isGameOver = false;
				}

		}

		/// <summary>
		/// Does the same clean-up as Restart. In story mode it then moves selectedStageStoryMode on
		/// by one before spawning. In modes 2 and 3 it only clears and resets, with no spawn and no
		/// change to the flags.
		/// </summary>
		public void Next ()
		{


				GameObject[] zombies = GameObject.FindGameObjectsWithTag ("Zombie");
				for (int i = 0; i < zombies.Length; i++) {
						Destroy (zombies [i]);
				}
		
				GameObject[] neighbours = GameObject.FindGameObjectsWithTag ("Neighbours");
				for (int i = 0; i < neighbours.Length; i++) {
						Destroy (neighbours [i]);
				}
		
				GameObject[] hands = GameObject.FindGameObjectsWithTag ("Hand");
				for (int i = 0; i < hands.Length; i++) {
						Destroy (hands [i]);
				}
		
		
		
				totalLives = 3;
				if (FindObjectOfType<GamePlayUI> ()) {
						_refGamePlayUI = FindObjectOfType<GamePlayUI> ();
				}
				if (_refGamePlayUI != null) {
						_refGamePlayUI.currentWave = 0;
						_refGamePlayUI.currScore = 0;
						_refGamePlayUI.counter_time = 0f;
						_refGamePlayUI.remainingLifes = 3;
				
						friendlyZombieKilled = 0;
						zombieKilled = 0;
			
				}
		
				if (sel_mode == 1) {
						if (GameObject.FindGameObjectWithTag ("EnemySpawner")) {
								GameObject.FindGameObjectWithTag ("EnemySpawner").GetComponent<EnemySpawner> ().LevelReseter ();
								GameObject.FindGameObjectWithTag ("EnemySpawner").GetComponent<EnemySpawner> ().counter = 0;
								selectedStageStoryMode++;
								GameObject.FindGameObjectWithTag ("EnemySpawner").GetComponent<EnemySpawner> ().ZombieSpawner (selectedStageStoryMode);
						}
			
			
						isGameStarts = true;
						isGamePause = false;
						isGameOver = false;
				}
				
		}

		/// <summary>
		/// Instantiates the GamePlayUI prefab only if none exists, so a second LoadStage keeps the
		/// current UI and its mode. Assigning transform.parent keeps the world transform, so local
		/// position and scale are then reset to sit at the UIRoot origin at unit scale. The UI is
		/// given mode 1 layout.
		/// </summary>
		private void GamePlayUIGenerator ()
		{
				if (FindObjectOfType<GamePlayUI> ()) {
						return;
				}
		
				GameObject g;
				g = Instantiate (Resources.Load ("UI/GamePlayUI"), new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0)) as GameObject;
				g.transform.parent = FindObjectOfType<UIRoot> ().transform;
				g.transform.localPosition = new Vector3 (0, 0, 0);
				g.transform.localScale = new Vector3 (1, 1, 1);

				if (FindObjectOfType<GamePlayUI> ()) {
						FindObjectOfType<GamePlayUI> ().CheckMode (1);
				}
		}

		/// <summary>
		/// Same as the overload above, but it passes the given mode to CheckMode.
		/// </summary>
		private void GamePlayUIGenerator (int mode)
		{
				if (FindObjectOfType<GamePlayUI> ()) {
						return;
				}
		
				GameObject g;
				g = Instantiate (Resources.Load ("UI/GamePlayUI"), new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0)) as GameObject;
				g.transform.parent = FindObjectOfType<UIRoot> ().transform;
				g.transform.localPosition = new Vector3 (0, 0, 0);
				g.transform.localScale = new Vector3 (1, 1, 1);

				FindObjectOfType<GamePlayUI> ().CheckMode (mode);
		}

		/// <summary>
		/// Handles one hit on the player. The sound is chosen from the lives before they drop: 3
		/// lives plays PlayerHit_1, 2 plays PlayerHit_2 and 1 plays PlayerHit_3.
		/// </summary>
		public void RemainingLives ()
		{
				if (_refSoundManager == null) {			
						_refSoundManager = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager> ();
				}
				if (_refSoundManager != null) {
						if (totalLives == 3) {
								_refSoundManager.PlayerHit_1 ();
						} else if (totalLives == 2) {
								_refSoundManager.PlayerHit_2 ();
						} else if (totalLives == 1) {
								_refSoundManager.PlayerHit_3 ();
						}
				}

				// Mode 3 never loses lives. In other modes lives drop by one and clamp at 0, and 0
				// sets isGameOver and opens the game-over screen.
				if (sel_mode != 3) {
						totalLives--;
		
						if (totalLives <= 0) {
								totalLives = 0;
								isGameOver = true;
				
								GameOver ();			
						} else {
								if (FindObjectOfType<GamePlayUI> ()) {
										FindObjectOfType<GamePlayUI> ().DisplayLifes (totalLives);
								}
				
								// Mode 2 has no stage total, so it stops after updating the lives
								// display.
								if (sel_mode == 2) {
										return;
								}
								if (_refEnemySpawner != null && sel_mode != 2) {
										// A lost life counts toward the total, so a hit can finish
										// a story stage. Example: 10 in the stage, 7 kills, 1
										// friendly and 1 life left gives 7 + 1 + 2 = 10.
										if (_refEnemySpawner.totalZombiesInSeledtedLevel <= zombieKilled + friendlyZombieKilled + (3 - totalLives)) {
												GameCompleted ();
										}
								}
						}

				}


		}

		/// <summary>
		/// Updates the UI for the current mode. It then opens the GameOver prefab unless a
		/// game-over, completion or pause overlay is already present, so repeated calls show one
		/// screen.
		/// </summary>
		public void GameOver ()
		{		
				FindObjectOfType<GamePlayUI> ().CheckMode (sel_mode);
				if (FindObjectOfType<GameOver> () || FindObjectOfType<GameCompleted> () || FindObjectOfType<PausedMenu> ()) {
						return;
				}
				
				GameObject g;
				g = Instantiate (Resources.Load ("UI/GameOver"), new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0)) as GameObject;
				g.transform.parent = FindObjectOfType<UIRoot> ().transform;
				g.transform.localPosition = new Vector3 (0, 0, 0);
				g.transform.localScale = new Vector3 (1, 1, 1);
		}

		/// <summary>
		/// Uses the same one-overlay guard as GameOver, so progress is saved only when a completion
		/// screen is actually created.
		/// </summary>
		private void GameCompleted ()
		{
				FindObjectOfType<GamePlayUI> ().CheckMode (sel_mode);

				if (FindObjectOfType<GameCompleted> () || FindObjectOfType<GameOver> () || FindObjectOfType<PausedMenu> ()) {
						return;
				}
		
				GameObject g;
				g = Instantiate (Resources.Load ("UI/GameCompleted"), new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0)) as GameObject;
				g.transform.parent = FindObjectOfType<UIRoot> ().transform;
				g.transform.localPosition = new Vector3 (0, 0, 0);
				g.transform.localScale = new Vector3 (1, 1, 1);


				// The next stage is unlocked only when the finished stage is the highest unlocked
				// one, so replaying an earlier stage leaves the count alone. The default of 1
				// leaves stage 1 open.
				if (selectedStageStoryMode == PlayerPrefs.GetInt ("TotalUnlockedStages", 1)) {
						PlayerPrefs.SetInt ("TotalUnlockedStages", PlayerPrefs.GetInt ("TotalUnlockedStages", 1) + 1);
				}

				int savedStars = PlayerPrefs.GetInt ("StarsAchievedInThisLevel_" + selectedStageStoryMode, 0);

				// Stars equal the lives left, and only a better result is kept. Example: stage 4
				// has 2 saved stars; finishing with 3 lives saves 3, and finishing with 1 keeps 2.
				if (savedStars < totalLives) {
						PlayerPrefs.SetInt ("StarsAchievedInThisLevel_" + selectedStageStoryMode, totalLives);
				}
		
		}

		/// <summary>
		/// Applies to story mode only and uses &lt;=, so going past the total still completes the
		/// stage.
		/// </summary>
		public void StageCompletedChecker ()
		{
				if (_refEnemySpawner != null && sel_mode != 2 && sel_mode != 3) {
						if (_refEnemySpawner.totalZombiesInSeledtedLevel <= zombieKilled + friendlyZombieKilled + (3 - totalLives)) {
								GameCompleted ();
						}
				}
		}

		/// <summary>
		/// Variant of GameCompleted that checks only for an existing GameCompleted overlay and
		/// writes no unlocks or stars.
		/// </summary>
		public void GameCompleted_TimeTrialMode ()
		{
				FindObjectOfType<GamePlayUI> ().CheckMode (sel_mode);

				if (FindObjectOfType<GameCompleted> ()) {
						return;
				}

				GameObject g;
				g = Instantiate (Resources.Load ("UI/GameCompleted"), new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0)) as GameObject;
				g.transform.parent = FindObjectOfType<UIRoot> ().transform;
				g.transform.localPosition = new Vector3 (0, 0, 0);
				g.transform.localScale = new Vector3 (1, 1, 1);


		}
}
