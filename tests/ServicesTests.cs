/*
 * Checks the game's use of outside services by reading the lines printed for them: the ad banner
 * and interstitials, Play Games sign-in, achievements and the leaderboard, and analytics. It also
 * checks that PlayerPrefs kept in a file carry progress into a new start. Count tallies repeated
 * lines, and LoseAllLives ends a round quickly.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServicesTests : Play
{
	static int Count (string text, string part)
	{
		// Splitting on part gives one more piece than there are matches, so the count is pieces −
		// 1. For example, "x_MainMenu y_MainMenu" splits into 3 pieces, a count of 2. Matches are
		// counted without overlap.
		return text.Split (new[] { part }, StringSplitOptions.None).Length - 1;
	}

	/// <summary>Three hits end the round with the game-over screen.</summary>
	static void LoseAllLives ()
	{
		for (int i = 0; i < 3; i++) {
			Find<GameManager> ().RemainingLives ();
		}
		Wait (0.1f);
	}

	[Fact]
	public void BannerShowsInMenusAndInterstitialsOnModeChoiceAndHome ()
	{
		Start ();
		GoogleMobileAdsImplement ads = Find<GoogleMobileAdsImplement> ();
		// The banner shows at start. Starting a story round shows both interstitials and hides the
		// banner.
		Assert.Contains ("[ads] banner shown", Output ());
		StartStory (1);
		string output = Output ();
		Assert.Contains ("[ads] interstitial shown", output);
		Assert.Contains ("[heyzap] interstitial shown", output);
		Assert.Contains ("[ads] banner hidden", output);

		Click ("GamePlayUI", "Btn_Pause");
		Click ("PausedMenu", "Home");
		Wait (0.1f);
		output = Output ();
		// Going home finds no interstitial ready and requests a new one. It shows the banner again
		// and does not start Heyzap a second time, and the ads object stays the one
		// GoogleMobileAdsObj.
		Assert.Contains ("Interstitial is not ready yet", output);
		Assert.Contains ("[ads] InterstitialAd requested", output);
		Assert.Contains ("[ads] banner shown", output);
		Assert.DoesNotContain ("[heyzap] started", output);
		Assert.Same (ads, Find<GoogleMobileAdsImplement> ());
		Assert.Single (Array.FindAll (GameObject.FindGameObjectsWithTag ("Untagged"), g => g.name == "GoogleMobileAdsObj"));

		StartStory (1);
		Assert.Contains ("[ads] interstitial shown", Output ());
		Click ("GamePlayUI", "Btn_Pause");
		Click ("PausedMenu", "Restart");
		// Restart from pause shows a Heyzap interstitial, and Home from game over again finds no
		// interstitial ready.
		Assert.Contains ("[heyzap] interstitial shown", Output ());
		LoseAllLives ();
		Output ();
		Click ("GameOver", "Home");
		Assert.Contains ("Interstitial is not ready yet", Output ());
	}

	[Fact]
	public void AchievementsAndTheRoundsScoreReachPlayGames ()
	{
		Start ();
		Assert.Contains ("[play games] signed in", Output ());
		// unlock_ach stores 2 under ach_unlocked_5, and the achievements list then names
		// ACHIEVEMENT_ID_5.
		Find<leaderboard_implementation> ().unlock_ach (5);
		Assert.Equal (2, PlayerPrefs.GetInt ("ach_unlocked_5"));
		Click ("MainMenu", "Achievements");
		Assert.Contains ("[play games] achievements: ACHIEVEMENT_ID_5", Output ());

		StartStory (1);
		KillAll (() => Find<GameManager> ().zombieKilled == 2, 10);
		int score = Find<GamePlayUI> ().currScore;
		// Two kills give 30 points, 10 and then 20. That score reaches the leaderboard after the
		// round is lost.
		Assert.Equal (30, score);
		LoseAllLives ();
		Click ("leaderboard_implementation", "show_leads");
		Assert.Contains ("[play games] leaderboard LEADERBOARD_ID_PLACEHOLDER: 30", Output ());
	}

	[Fact]
	public void AnalyticsLogsOneSessionAndEachScreen ()
	{
		PlayerPrefs.SetInt ("TotalUnlockedStages", 10);
		Start ();
		Click ("MainMenu", "PlayBtn");
		Wait (0.5f);
		Back ();
		Wait (0.1f);
		string output = Output ();
		// One session starts per run. The main menu is logged twice, at start and on the return
		// from the Store.
		Assert.Equal (1, Count (output, "[analytics] session started"));
		Assert.Equal (2, Count (output, "_MainMenu"));
		Assert.Contains ("_Store", output);

		OpenModeSelector ();
		Click ("ModeSelector", "SurvivalMode");
		Wait (0.6f);
		Assert.Contains ("_SurvivalMode", Output ());
		Click ("GamePlayUI", "Btn_Pause");
		Click ("PausedMenu", "Home");
		Wait (0.1f);
		OpenModeSelector ();
		Click ("ModeSelector", "TimeTrailMode");
		Wait (0.6f);
		Assert.Contains ("_TimeTrail", Output ());
		Click ("GamePlayUI", "Btn_Pause");
		Click ("PausedMenu", "Home");
		Wait (0.1f);
		// Starting stage 7 logs no new session, logs the stage by number and sends an event.
		StartStory (7);
		output = Output ();
		Assert.DoesNotContain ("session started", output);
		Assert.Contains ("_StoryMode :  Stage : 7", output);
		Assert.Contains ("[analytics] event ", output);
		Assert.Contains ("|  7|7", output);
	}

	[Fact]
	public void ProgressIsKeptForTheNextStart ()
	{
		// The GUID gives each run its own temp file, and finally deletes it even when an assertion
		// fails.
		string file = Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid () + ".txt");
		try {
			Engine.KeepPrefsIn (file);
			Start ();
			StartStory (1);
			Assert.True (KillAll (() => Shown ("GameCompleted"), 60));
			int meats = PlayerPrefs.GetInt ("TotalMeats");

			NewStart ();
			// After NewStart the unlock count reads 0, so the values seen after KeepPrefsIn come
			// from the file.
			Assert.Equal (0, PlayerPrefs.GetInt ("TotalUnlockedStages"));
			Engine.KeepPrefsIn (file);
			Start ();
			Click ("MainMenu", "PlayBtn");
			Wait (0.5f);
			// The meat stock, the stage 2 unlock and stage 1's three stars all carry over, and
			// stage 3 stays locked.
			Assert.Equal (meats + "/36", Find<Store> ().lbl_meat.text);
			Click ("Store", "Btn_Play");
			Click ("ModeSelector", "StoryMode");
			Wait (0.6f);
			Assert.Equal ("level-button", GameObject.Find ("Stage2").GetComponent<UIButton> ().normalSprite);
			Assert.Equal ("level-button-lock", GameObject.Find ("Stage3").GetComponent<UIButton> ().normalSprite);
			Assert.True (GameObject.Find ("Stage1").GetComponent<StageClicked> ().stars [2].activeSelf);
		} finally {
			File.Delete (file);
		}
	}
}
