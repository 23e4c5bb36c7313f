/*
 * Plays whole rounds frame by frame at 60 frames a second. Helpers step the engine until a
 * condition holds, tap creatures on screen and gather every zombie and neighbour. The tests use
 * them to check scoring, lives, stage completion, hands, the survival and time-trial modes,
 * power-ups, pause and neighbours. Setting UnityEngine.Random.seed before Start makes the spawns
 * repeat from run to run, so the timings and outcomes these tests rely on stay the same. Changing
 * a seed or a spawn rule can move the case a test expects. Each helper returns the final state of
 * its condition so a test can assert on it.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayTests : Play
{
	/// <summary>
	/// Gives the first object with the tag that passes OnScreen, or null when none does.
	/// </summary>
	static GameObject First (string tag)
	{
		return Array.Find (GameObject.FindGameObjectsWithTag (tag), OnScreen);
	}

	static bool WaitFor (Func<bool> done, float maxSeconds)
	{
		// Runs at most maxSeconds × 60 frames and stops early once done holds, so maxSeconds 1
		// gives up to 60 steps. The check after the loop reports the current state, so a timeout
		// returns false.
		for (int frame = 0; frame < maxSeconds * 60 && !done (); frame++) {
			Engine.Step ();
		}
		return done ();
	}

	static ZombieMovement[] Creatures ()
	{
		GameObject[] zombies = GameObject.FindGameObjectsWithTag ("Zombie");
		GameObject[] neighbours = GameObject.FindGameObjectsWithTag ("Neighbours");
		// Zombies fill the front of the array and neighbours the rest. With 3 zombies and 2
		// neighbours, index 4 maps to neighbours[1].
		ZombieMovement[] all = new ZombieMovement[zombies.Length + neighbours.Length];
		for (int i = 0; i < all.Length; i++) {
			all [i] = (i < zombies.Length ? zombies [i] : neighbours [i - zombies.Length]).GetComponent<ZombieMovement> ();
		}
		return all;
	}

	[Fact]
	public void StoryStageScoresCombosLosesLivesAndCompletes ()
	{
		UnityEngine.Random.seed = 1;
		Start ();
		StartStory (1);
		GamePlayUI ui = Find<GamePlayUI> ();
		GameManager manager = Find<GameManager> ();
		// Stage 1 has 2 waves, and the first kill scores 10.
		Assert.Equal ("Level:\n1", ui.lbl_level.text);
		Assert.Equal (2, manager.totalWaves);
		Assert.True (WaitFor (() => First ("Zombie") != null, 1));
		Tap (First ("Zombie"));
		Assert.Equal (1, manager.zombieKilled);
		Assert.Equal ("Score:\n10", ui.lbl_score.text);
		// The second kill lifts the score to 30, so it was worth 20.
		KillAll (() => manager.zombieKilled == 2, 5);
		Assert.Equal (30, ui.currScore);
		// A tap at screen point 240,400 and one frame come between kills. The next kill then adds
		// only 10 (30 to 40).
		Engine.Tap (240, 400);
		Engine.Step ();
		KillAll (() => manager.zombieKilled == 3, 5);
		Assert.Equal (40, ui.currScore);

		// Up to 15 s are allowed for a zombie to reach the bottom and take a life. The third life
		// icon is then hidden.
		Assert.True (WaitFor (() => manager.totalLives == 2, 15));
		Assert.False (ui.lifes [2].gameObject.activeSelf);
		// The condition is the found FinalWaveGenerator object, which counts as true once it
		// exists.
		Assert.True (KillAll (() => GameObject.Find ("FinalWaveGenerator"), 30));
		Assert.True (KillAll (() => Shown ("GameCompleted"), 60));
		// Every zombie of the stage was either killed or cost a life. With 3 lives at the start
		// and 2 left, the total is kills + 1.
		Assert.Equal (manager.zombieKilled + 3 - manager.totalLives, Find<EnemySpawner> ().totalZombiesInSeledtedLevel);
		// Completing stage 1 unlocks stage 2 and stores the lives left as its stars, and the wave
		// bar ends full at 1.
		Assert.Equal (2, PlayerPrefs.GetInt ("TotalUnlockedStages"));
		Assert.Equal (manager.totalLives, PlayerPrefs.GetInt ("StarsAchievedInThisLevel_1"));
		Assert.Equal (1f, ui.lbl_waveNo.value);

		// On the next stage a kill again brings on the next zombie at once.
		Click ("GameCompleted", "Next");
		Assert.True (WaitFor (() => First ("Zombie") != null, 1));
		int spawned = Find<EnemySpawner> ().counter;
		Tap (First ("Zombie"));
		// The kill adds one to the spawner's counter right away, without waiting for a timer.
		Assert.Equal (spawned + 1, Find<EnemySpawner> ().counter);
	}

	/// <summary>Taps the hostile creatures about to reach the bottom, a frame at a time.</summary>
	static bool Defend (Func<bool> done, float maxSeconds)
	{
		for (int frame = 0; frame < maxSeconds * 60 && !done (); frame++) {
			// Only living zombies below 150 screen pixels are tapped. Neighbours carry their own
			// tag and are never picked here.
			GameObject low = Array.Find (GameObject.FindGameObjectsWithTag ("Zombie"), z => Alive (z) && Camera.main.WorldToScreenPoint (z.transform.position).y < 150);
			if (low != null) {
				// A frame with a tap does not call Engine.Step in this loop, yet it still counts
				// toward the frame limit.
				Tap (low);
			} else {
				Engine.Step ();
			}
		}
		return done ();
	}

	[Fact]
	public void AStoryStageEndsAfterAZombieReachesTheBottomAndTheRestAreTappedLate ()
	{
		UnityEngine.Random.seed = 1;
		Start ();
		StartStory (1);
		GameManager manager = Find<GameManager> ();
		// One zombie is let through to cost a life before defending starts, so the stage ends with
		// 2 lives and 2 stars.
		Assert.True (WaitFor (() => manager.totalLives == 2, 15));
		Assert.True (Defend (() => Shown ("GameCompleted"), 90));
		// Completed only once all are accounted for: the one that reached the bottom is not tapped again.
		Assert.DoesNotContain (GameObject.FindGameObjectsWithTag ("Zombie"), Alive);
		Assert.Equal (2, PlayerPrefs.GetInt ("StarsAchievedInThisLevel_1"));

		// Stage 2, played the same way, also ends with 2 stars.
		Click ("GameCompleted", "Next");
		Assert.True (WaitFor (() => manager.totalLives == 2, 15));
		Assert.True (Defend (() => Shown ("GameCompleted"), 90));
		Assert.Equal (2, PlayerPrefs.GetInt ("StarsAchievedInThisLevel_2"));

		// On stage 6 the last hostile reaches the bottom while a neighbour still falls: the stage waits for it.
		NewStart ();
		// After NewStart, the seed and unlock count are set before Start, so stage 6 begins from
		// these values.
		UnityEngine.Random.seed = 10;
		PlayerPrefs.SetInt ("TotalUnlockedStages", 6);
		Start ();
		StartStory (6);
		manager = Find<GameManager> ();
		EnemySpawner spawner = Find<EnemySpawner> ();
		// Kills go on until the last wave has spawned all but one of its zombies, and that one is
		// left to reach the bottom.
		KillAll (() => spawner.isLastWave && spawner.counter == manager.zombieInSingleWave - 1, 120);
		Assert.True (WaitFor (() => manager.totalLives == 2, 10));
		Assert.NotNull (First ("Neighbours"));
		Assert.False (Shown ("GameCompleted"));
		// The neighbour is gone by the time the completed screen shows, within 3 s.
		Assert.True (WaitFor (() => Shown ("GameCompleted"), 3));
		Assert.Null (First ("Neighbours"));
	}

	[Fact]
	public void HandsCostALifeUnlessTappedWithinThreeSeconds ()
	{
		UnityEngine.Random.seed = 3;
		PlayerPrefs.SetInt ("TotalUnlockedStages", 51);
		Start ();
		StartStory (51);
		GameManager manager = Find<GameManager> ();
		// On stage 51 with seed 3, a hand appears within 60 s while Defend keeps zombies off the
		// bottom.
		Assert.True (Defend (() => First ("Hand") != null, 60));
		GameObject hand = First ("Hand");
		int lives = manager.totalLives;
		// Left alone, the hand is still there at 2.9 s and no life is lost. By about 3.3 s it has
		// gone and taken one life.
		Defend (() => !hand, 2.9f);
		Assert.True (hand);
		Assert.Equal (lives, manager.totalLives);
		Defend (() => !hand, 0.4f);
		Assert.False (hand);
		Assert.Equal (lives - 1, manager.totalLives);

		Assert.True (Defend (() => First ("Hand") != null, 60));
		hand = First ("Hand");
		lives = manager.totalLives;
		int killed = manager.zombieKilled;
		// Tapping a hand counts as a kill. 3.5 s later no life is lost, and HandZombieKilled holds
		// 1.
		Tap (hand);
		Assert.Equal (killed + 1, manager.zombieKilled);
		Defend (() => false, 3.5f);
		Assert.Equal (lives, manager.totalLives);
		Assert.Equal (1, PlayerPrefs.GetInt ("HandZombieKilled"));
	}

	[Fact]
	public void SurvivalSpawnsFasterUntilThreeLivesAreLost ()
	{
		PlayerPrefs.SetInt ("TotalUnlockedStages", 5);
		Start ();
		OpenModeSelector ();
		Click ("ModeSelector", "SurvivalMode");
		Wait (0.6f);
		Assert.True (Shown ("GamePlayUI"));
		// The first creature's movementFactor is the baseline, and within 2.5 s a later creature
		// moves faster.
		ZombieMovement first = Find<ZombieMovement> ();
		Wait (2.5f);
		Assert.True (Array.Find (Creatures (), z => z.movementFactor > first.movementFactor));

		// With nobody tapping, all three lives go within 40 s. The creature count then stays the
		// same for 5 s, so nothing spawns after game over.
		Assert.True (WaitFor (() => Shown ("GameOver"), 40));
		Assert.Equal (0, Find<GameManager> ().totalLives);
		int creatures = Creatures ().Length;
		Wait (5);
		Assert.Equal (creatures, Creatures ().Length);

		// A long round keeps its pace at one spawn every 0.7 s at most.
		Click ("GameOver", "Restart");
		EnemySpawnerForSurvivalMode spawner = Find<EnemySpawnerForSurvivalMode> ();
		// The 80th spawn must come within 120 s. 0.6 s later the counter still reads 80, as a gap
		// of at least 0.7 s requires.
		Assert.True (KillAll (() => spawner.counter == 80, 120));
		Wait (0.6f);
		Assert.Equal (80, spawner.counter);
		Assert.False (Shown ("GameOver"));
	}

	[Fact]
	public void TimeTrialRunsTheClockWithoutLosingLivesAndEndsAtNinetySeconds ()
	{
		PlayerPrefs.SetInt ("TotalUnlockedStages", 10);
		Start ();
		OpenModeSelector ();
		Click ("ModeSelector", "TimeTrailMode");
		Wait (0.6f);
		GamePlayUI ui = Find<GamePlayUI> ();
		// Time trial shows the clock label and hides the level label.
		Assert.True (ui.lbl_time.gameObject.activeSelf);
		Assert.False (ui.lbl_level.gameObject.activeSelf);
		Wait (65);
		// The clock counts up in minutes and seconds, so 65 s reads 01:05, and no lives are lost
		// along the way.
		Assert.Equal ("01:05", ui.lbl_time.text);
		Assert.Equal (3, Find<GameManager> ().totalLives);
		Assert.False (Shown ("GameCompleted"));
		// The round completes between 90 s and 90.2 s (65 + 25.2) and sets isGameOver.
		Wait (25.2f);
		Assert.True (Shown ("GameCompleted"));
		Assert.True (Find<GameManager> ().isGameOver);

		// A restart from the pause menu spawns at the first round's pace, not twice as often.
		Click ("GameCompleted", "Restart");
		// The restarted round runs 3 s before it is paused and restarted again. Ten seconds into
		// that second restart the spawner counter reads 5.
		Wait (3);
		Click ("GamePlayUI", "Btn_Pause");
		Click ("PausedMenu", "Restart");
		Wait (10);
		Assert.Equal (5, Find<EnemySpawnerForTimeTrialMode> ().counter);
	}

	[Fact]
	public void PowerUpsSpendStockAndGreyOutAtZero ()
	{
		PlayerPrefs.SetInt ("TotalMeats", 1);
		PlayerPrefs.SetInt ("TotalCurrent", 1);
		PlayerPrefs.SetInt ("TotalAirStrikes", 2);
		Start ();
		StartStory (1);
		GamePlayUI ui = Find<GamePlayUI> ();
		GameManager manager = Find<GameManager> ();
		// Using meat spends the one stored unit, and at zero the button's collider is disabled.
		Click ("GamePlayUI", "Btn_Meat");
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalMeats"));
		Assert.False (ui.meatWala.GetComponent<Collider> ().enabled);
		Assert.True (WaitFor (() => Shown ("Rolling"), 3));
		// The lured zombie is the one with movementFactor 0. It holds its height for 3 s and is
		// moving down again by 3.2 s, when Rolling is hidden.
		ZombieMovement lured = Array.Find (GameObject.FindGameObjectsWithTag ("Zombie"), z => z.GetComponent<ZombieMovement> ().movementFactor == 0).GetComponent<ZombieMovement> ();
		float y = lured.transform.position.y;
		Wait (3f);
		Assert.Equal (y, lured.transform.position.y);
		Wait (0.2f);
		Assert.True (lured.transform.position.y < y);
		Assert.False (Shown ("Rolling"));

		// Waits until some zombie is below 110 screen pixels, so the strike below hits one near
		// the bottom.
		Assert.True (WaitFor (() => Array.Exists (GameObject.FindGameObjectsWithTag ("Zombie"), z => Camera.main.WorldToScreenPoint (z.transform.position).y < 110), 5));
		GameObject[] zombies = GameObject.FindGameObjectsWithTag ("Zombie");
		// An air strike kills every zombie at once, counts each one and sets its sprite to die_00.
		Click ("GamePlayUI", "Btn_AirStrike");
		Assert.Equal (zombies.Length, manager.zombieKilled);
		Assert.All (zombies, z => Assert.Equal ("die_00", z.GetComponent<UISprite> ().spriteName));
		// A second strike while they fade counts only the zombies that came since.
		int fresh = Array.FindAll (GameObject.FindGameObjectsWithTag ("Zombie"), Alive).Length;
		Click ("GamePlayUI", "Btn_AirStrike");
		Assert.Equal (zombies.Length + fresh, manager.zombieKilled);
		// Two strikes spend the stock of 2. At zero the button is tinted with a red channel of
		// 122/255.
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalAirStrikes"));
		Assert.Equal (122f / 255f, ui.bombWala.color.r, 3);
		Wait (0.6f);
		// The struck zombies are destroyed within 0.6 s.
		Assert.All (zombies, z => Assert.False (z));
		// Even the one struck near the bottom costs no life.
		Assert.Equal (3, manager.totalLives);

		GameObject[] onScreen = Array.FindAll (GameObject.FindGameObjectsWithTag ("Zombie"), Alive);
		Assert.NotEmpty (onScreen);
		// Current turns each living zombie into a skeleton and counts it as a kill. The >= check
		// allows for zombies killed since.
		Click ("GamePlayUI", "Btn_Current");
		Assert.All (onScreen, z => Assert.Equal ("skeleton", z.GetComponent<UISprite> ().spriteName));
		Assert.True (manager.zombieKilled >= zombies.Length + onScreen.Length);
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalCurrent"));
		Assert.False (ui.currentWala.GetComponent<Collider> ().enabled);
		Wait (1);
		// With stock 0 and the collider off, a second press shows no HeavyCurrent and leaves the
		// stock at 0.
		Click ("GamePlayUI", "Btn_Current");
		Assert.False (Shown ("HeavyCurrent"));
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalCurrent"));
	}

	[Fact]
	public void PauseFreezesPlayUntilResumeRestartOrHome ()
	{
		Start ();
		StartStory (1);
		GameManager manager = Find<GameManager> ();
		// Waits for one life lost, so the round is under way with a zombie on screen.
		WaitFor (() => manager.totalLives == 2, 15);
		Click ("GamePlayUI", "Btn_Pause");
		Assert.True (Shown ("PausedMenu"));
		// Pausing sets Time.timeScale to 0, and over 5 s no zombie moves and nothing spawns.
		Assert.Equal (0f, Time.timeScale);
		GameObject zombie = First ("Zombie");
		float y = zombie.transform.position.y;
		int creatures = Find<EnemySpawner> ().counter;
		Wait (5);
		Assert.Equal (y, zombie.transform.position.y);
		Assert.Equal (creatures, Find<EnemySpawner> ().counter);

		Click ("PausedMenu", "ResumeBtn");
		Assert.False (Shown ("PausedMenu"));
		// Resuming spawns one creature at once, and movement carries on.
		Assert.Equal (creatures + 1, Find<EnemySpawner> ().counter);
		Wait (0.1f);
		Assert.True (zombie.transform.position.y < y);

		KillAll (() => Find<GamePlayUI> ().currScore > 0, 5);
		Click ("GamePlayUI", "Btn_Pause");
		Click ("PausedMenu", "Restart");
		// Restart from pause restores timeScale 1, score 0 and 3 lives, and the old zombie is
		// destroyed.
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (0, Find<GamePlayUI> ().currScore);
		Assert.Equal (3, manager.totalLives);
		Assert.False (zombie);

		Click ("GamePlayUI", "Btn_Pause");
		Click ("PausedMenu", "Home");
		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("GamePlayUI"));
	}

	[Fact]
	public void TappingANeighbourEndsTheGameWithItsAchievements ()
	{
		// On stage 6 with seed 2, a neighbour appears within 20 s after the first kill.
		UnityEngine.Random.seed = 2;
		PlayerPrefs.SetInt ("TotalUnlockedStages", 6);
		// The stored green and grey kill counts feed the achievement checks made when the round is
		// lost.
		PlayerPrefs.SetInt ("GreenZombieKilled", 49);
		// Passed 50 and 200 in rounds that did not end in game over.
		PlayerPrefs.SetInt ("GreyZombieKilled", 210);
		Start ();
		StartStory (6);
		GameManager manager = Find<GameManager> ();
		KillAll (() => manager.zombieKilled == 1, 10);
		Assert.True (WaitFor (() => First ("Neighbours") != null, 20));
		Output ();
		// Tapping a neighbour ends the round. One frame later the loss sound and the game-over
		// lines have been printed.
		Tap (First ("Neighbours"));
		Engine.Step ();
		string output = Output ();
		Assert.True (Shown ("GameOver"));
		Assert.True (manager.isGameOver);
		Assert.Contains ("[sound] gameLost", output);
		Assert.Contains ("_GameOver", output);
		Assert.Contains ("|  1|6", output);
		// An unlocked achievement stores 2 under its key, as unlock_ach does in ServicesTests,
		// while ach_unlocked_4 stays 0.
		Assert.Equal (2, PlayerPrefs.GetInt ("ach_unlocked_1"));
		Assert.Equal (2, PlayerPrefs.GetInt ("ach_unlocked_2"));
		Assert.Equal (0, PlayerPrefs.GetInt ("ach_unlocked_4"));
		Assert.Equal (2, PlayerPrefs.GetInt ("ach_unlocked_3"));
		Assert.Equal (2, PlayerPrefs.GetInt ("ach_unlocked_7"));

		// Restart keeps stage 6, resets lives to 3 and clears the game-over flag.
		Click ("GameOver", "Restart");
		Assert.False (Shown ("GameOver"));
		Assert.False (manager.isGameOver);
		Assert.Equal (3, manager.totalLives);
		Assert.Equal (6, manager.selectedStageStoryMode);
		Assert.True (First ("Zombie") || First ("Neighbours"));
		Assert.True (KillAll (() => First ("Neighbours") != null, 30));
		Tap (First ("Neighbours"));
		// Tapping a neighbour again ends the round, and Home then returns to the main menu.
		Click ("GameOver", "Home");
		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("GamePlayUI"));
	}
}
