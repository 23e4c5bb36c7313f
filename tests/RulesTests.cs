/*
 * Checks the stage rules by calling GameManager and EnemySpawner directly. It covers the wave
 * sizes each stage gets, how replaying an earlier stage treats stars and unlocks, and how each
 * lost life is shown until the round ends at zero.
 */
using UnityEngine;
using Xunit;

public class RulesTests : Play
{
	[Fact]
	public void EachTenStagesGetBiggerWaves ()
	{
		Start ();
		GameManager manager = Find<GameManager> ();
		// Each row holds the stage, total zombies, waves and zombies per wave, and the total is
		// always waves × per wave. For example, stage 30 has 19 × 15 = 285, and stage 11 has 6
		// waves of 10 against stage 10's 12 waves of 5.
		int[,] stages = { { 10, 60, 12, 5 }, { 11, 60, 6, 10 }, { 30, 285, 19, 15 }, { 55, 420, 14, 30 }, { 60, 570, 19, 30 } };
		for (int i = 0; i < stages.GetLength (0); i++) {
			manager.Restart ();
			Find<EnemySpawner> ().LevelReseter ();
			manager.LoadStage (1, stages [i, 0]);
			Assert.Equal (stages [i, 1], Find<EnemySpawner> ().totalZombiesInSeledtedLevel);
			Assert.Equal (stages [i, 2], manager.totalWaves);
			Assert.Equal (stages [i, 3], manager.zombieInSingleWave);
		}
	}

	[Fact]
	public void ReplayingAnEarlierStageUnlocksNothingAndKeepsTheBetterStars ()
	{
		PlayerPrefs.SetInt ("TotalUnlockedStages", 5);
		PlayerPrefs.SetInt ("StarsAchievedInThisLevel_1", 3);
		PlayerPrefs.SetInt ("StarsAchievedInThisLevel_2", 1);
		Start ();
		StartStory (1);
		GameManager manager = Find<GameManager> ();
		// Steps up to 900 frames (15 s) until one life is lost. Stage 1 then ends with 2 stars,
		// and the 3 already stored are kept.
		for (int frame = 0; frame < 900 && manager.totalLives == 3; frame++) {
			Engine.Step ();
		}
		Assert.True (KillAll (() => Shown ("GameCompleted"), 60));
		Assert.Equal (2, manager.totalLives);
		Assert.Equal (3, PlayerPrefs.GetInt ("StarsAchievedInThisLevel_1"));
		Assert.Equal (5, PlayerPrefs.GetInt ("TotalUnlockedStages"));

		Click ("GameCompleted", "Next");
		Assert.True (KillAll (() => Shown ("GameCompleted"), 60));
		// Stage 2 cleared with 3 lives raises its stored 1 star to 3. Unlocks stay at 5, since
		// both stages are below that count.
		Assert.Equal (3, PlayerPrefs.GetInt ("StarsAchievedInThisLevel_2"));
		Assert.Equal (5, PlayerPrefs.GetInt ("TotalUnlockedStages"));
	}

	[Fact]
	public void EachHitPlaysItsSoundAndTheLastEndsTheStage ()
	{
		Start ();
		StartStory (1);
		GameManager manager = Find<GameManager> ();
		Output ();
		// Each call takes one life and plays its own hit sound, and the lost life's icon is
		// hidden.
		manager.RemainingLives ();
		manager.RemainingLives ();
		Assert.Equal (1, manager.totalLives);
		Assert.False (Find<GamePlayUI> ().lifes [1].gameObject.activeSelf);
		Assert.True (Find<GamePlayUI> ().lifes [0].gameObject.activeSelf);
		manager.RemainingLives ();
		// After the third loss, one frame passes before the game-over screen shows.
		Engine.Step ();
		string output = Output ();
		Assert.Contains ("playerHit1", output);
		Assert.Contains ("playerHit2", output);
		Assert.Contains ("playerHit3", output);
		Assert.Equal (0, manager.totalLives);
		Assert.True (manager.isGameOver);
		Assert.True (Shown ("GameOver"));
		// A call at zero lives leaves the count at 0.
		manager.RemainingLives ();
		Assert.Equal (0, manager.totalLives);
	}
}
