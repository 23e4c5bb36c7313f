/*
 * Follows the screens that end or leave a round: the completed screen's Restart, Next and Home
 * buttons, the exit dialog, and vibration on taps as the setting allows. Each test plays story
 * stage 1 or the menus through the Play helpers and checks what is shown, stored and printed.
 */
using UnityEngine;
using Xunit;

public class ScreensTests : Play
{
	[Fact]
	public void AFinishedStageShowsTheCompletedScreenAndRestartReplaysIt ()
	{
		Start ();
		StartStory (1);
		// Clearing stage 1 plays the win sound, unlocks stage 2 and stores 3 stars.
		Assert.True (KillAll (() => Shown ("GameCompleted"), 60));
		Assert.Contains ("[sound] gameWin", Output ());
		Assert.Equal (2, PlayerPrefs.GetInt ("TotalUnlockedStages"));
		Assert.Equal (3, PlayerPrefs.GetInt ("StarsAchievedInThisLevel_1"));
		Assert.NotEqual (0, Find<GamePlayUI> ().currScore);

		// Restart shows a Heyzap interstitial and replays the same stage from score 0 and 3 lives.
		Click ("GameCompleted", "Restart");
		Assert.Contains ("[heyzap] interstitial shown", Output ());
		Assert.False (Shown ("GameCompleted"));
		Assert.Equal (0, Find<GamePlayUI> ().currScore);
		Assert.Equal (3, Find<GameManager> ().totalLives);
		Assert.Equal (1, Find<GameManager> ().selectedStageStoryMode);
		Assert.True (KillAll (() => Shown ("GameCompleted"), 60));
	}

	[Fact]
	public void NextStartsTheFollowingStageAndHomeReturnsToTheMenu ()
	{
		Start ();
		StartStory (1);
		KillAll (() => Shown ("GameCompleted"), 60);
		Click ("GameCompleted", "Next");
		Wait (0.1f);
		Assert.False (Shown ("GameCompleted"));
		// Next loads stage 2, with 15 zombies, and a zombie is already present.
		Assert.Equal ("Level:\n2", Find<GamePlayUI> ().lbl_level.text);
		Assert.Equal (15, Find<EnemySpawner> ().totalZombiesInSeledtedLevel);
		Assert.True (GameObject.FindGameObjectWithTag ("Zombie"));

		Assert.True (KillAll (() => Shown ("GameCompleted"), 90));
		Assert.Equal (1f, Find<GamePlayUI> ().lbl_waveNo.value);
		Click ("GameCompleted", "Home");
		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("GamePlayUI"));
		// Clearing stage 2 as well raises the unlock count to 3.
		Assert.Equal (3, PlayerPrefs.GetInt ("TotalUnlockedStages"));
	}

	[Fact]
	public void TheExitDialogQuitsOrReturnsToTheMenu ()
	{
		bool quit = false;
		System.Action onQuit = () => quit = true;
		// Application.quitting is a static event, so the handler is removed in finally, even when
		// an assertion fails, and does not outlive this test.
		Application.quitting += onQuit;
		try {
			Start ();
			Click ("MainMenu", "ExitBtn");
			Assert.True (Shown ("ExitMenu"));
			Assert.False (Shown ("MainMenu"));
			Click ("ExitMenu", "NoBtn");
			Assert.True (Shown ("MainMenu"));
			Assert.False (Shown ("ExitMenu"));
			Wait (0.1f);
			// Back on the main menu opens the exit dialog again. Only Yes quits.
			Back ();
			Assert.True (Shown ("ExitMenu"));
			Assert.False (quit);
			Click ("ExitMenu", "YesBtn");
			Assert.True (quit);
		} finally {
			Application.quitting -= onQuit;
		}
	}

	[Fact]
	public void TapsVibrateOnlyWhileVibrationIsOn ()
	{
		Start ();
		StartStory (1);
		Output ();
		KillAll (() => Find<GameManager> ().zombieKilled == 1, 10);
		Assert.Contains ("[device] vibrate", Output ());

		Click ("GamePlayUI", "Btn_Pause");
		Click ("PausedMenu", "Home");
		Click ("MainMenu", "SettingsBtn");
		Click ("SettingsMenu", "Btn_Viberation");
		// Turning vibration off stores 0, and a kill in the next round prints no vibrate line.
		Assert.Equal (0, PlayerPrefs.GetInt ("Vibration"));
		StartStory (1);
		Output ();
		KillAll (() => Find<GameManager> ().zombieKilled == 1, 10);
		Assert.DoesNotContain ("vibrate", Output ());
	}
}
