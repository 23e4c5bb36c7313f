/*
 * Checks that a first start opens the main menu, unlocks one stage, and logs the banner,
 * interstitial request, sign-in and session start.
 */
using UnityEngine;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void FirstStartShowsTheMainMenuSignedInWithTheBanner ()
	{
		PlayerPrefs.SetInt ("Music", 0);
		Start ();
		string output = Output ();
		Assert.True (Shown ("MainMenu"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalUnlockedStages"));
		Assert.Contains ("[ads] banner shown", output);
		Assert.Contains ("[ads] InterstitialAd requested", output);
		Assert.Contains ("[play games] signed in", output);
		Assert.Contains ("[analytics] session started", output);
		Assert.Contains ("_MainMenu", output);
		// Music was set to 0 before Start, so the main camera's audio must be muted.
		Assert.Equal (0f, Camera.main.audio.volume);
	}
}
