/*
 * Drives the menu screens through the shared Play helpers. Each test starts the game, clicks named
 * buttons on named screens and moves time on with Wait. It then checks which screens are shown,
 * what PlayerPrefs hold and which lines the game printed. PlayerPrefs set before Start decide what
 * is unlocked or owned. The Wait lengths mark when a screen change must have finished, and a
 * shorter wait can still see the old screen. Find fetches a screen's controller so its labels and
 * sprites can be read directly.
 */
using UnityEngine;
using Xunit;

public class MenusTests : Play
{
	[Fact]
	public void MainMenuButtonsOpenTheirScreens ()
	{
		Start ();
		Click ("MainMenu", "PlayBtn");
		// The Store is still hidden 0.3 s after the click and is up by 0.5 s, so the screen change
		// lands between those two times.
		Wait (0.3f);
		Assert.False (Shown ("Store"));
		Wait (0.2f);
		Assert.True (Shown ("Store"));
		Assert.False (Shown ("MainMenu"));
		// Back from the Store returns to the main menu, and the short wait lets that change settle
		// before the next click.
		Back ();
		Wait (0.1f);

		Click ("MainMenu", "HelpBtn");
		Wait (0.5f);
		Assert.True (Shown ("Help"));
		Assert.False (Shown ("MainMenu"));
		Back ();
		// Back from Help takes effect at once, with no wait before the checks.
		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("Help"));
		Wait (0.1f);

		// The first Output result is dropped, so the text read after the three clicks holds only
		// what they printed.
		Output ();
		// Rate Us and More Games each open a Play Store link, and Achievements opens the Play
		// Games list.
		Click ("MainMenu", "RateUs");
		Click ("MainMenu", "MoreGames");
		Click ("MainMenu", "Achievements");
		string output = Output ();
		Assert.Contains ("[url] open https://play.google.com/store/apps/details?id=", output);
		Assert.Contains ("[url] open https://play.google.com/store/apps/developer?id=", output);
		Assert.Contains ("[play games] achievements", output);

		// The settings button toggles the settings menu. The first click shows it at once, and the
		// second hides it within 0.1 s.
		Click ("MainMenu", "SettingsBtn");
		Assert.True (Shown ("SettingsMenu"));
		Click ("MainMenu", "SettingsBtn");
		Wait (0.1f);
		Assert.False (Shown ("SettingsMenu"));

		// Back on the main menu itself opens the exit dialog instead of the main menu staying up.
		Back ();
		Assert.True (Shown ("ExitMenu"));
		Assert.False (Shown ("MainMenu"));
	}

	[Fact]
	public void SettingsAreSavedAppliedAndShown ()
	{
		Start ();
		Click ("MainMenu", "SettingsBtn");
		// Each settings button turns its option off and stores 0 under its PlayerPrefs key.
		// Turning music off also sets the main camera's audio volume to 0.
		Click ("SettingsMenu", "Btn_Music");
		Assert.Equal (0, PlayerPrefs.GetInt ("Music"));
		Assert.Equal (0f, Camera.main.audio.volume);
		Click ("SettingsMenu", "Btn_Viberation");
		Assert.Equal (0, PlayerPrefs.GetInt ("Vibration"));
		Click ("SettingsMenu", "Btn_Sound");
		Assert.Equal (0, PlayerPrefs.GetInt ("Sound"));
		Output ();
		// With sound off, closing and reopening the menu prints no sound line.
		Click ("MainMenu", "SettingsBtn");
		Wait (0.1f);
		Click ("MainMenu", "SettingsBtn");
		Assert.DoesNotContain ("[sound]", Output ());

		SettingsMenu settings = Find<SettingsMenu> ();
		// While an option is off, its button uses the mute versions of its sprites.
		Assert.Equal ("music-mute", settings.btn_music.normalSprite);
		Assert.Equal ("sound-mute_press", settings.btn_sound.pressedSprite);
		Assert.Equal ("vib-mute", settings.btn_vibration.normalSprite);
		// Turning sound and music back on restores volume 1 and the normal sprite, and the button
		// sound plays again.
		Click ("SettingsMenu", "Btn_Sound");
		Click ("SettingsMenu", "Btn_Music");
		Assert.Equal (1f, Camera.main.audio.volume);
		Assert.Equal ("music", settings.btn_music.normalSprite);
		Assert.Contains ("[sound] btnPressed", Output ());
	}

	[Fact]
	public void StoreSellsPowerUpsForCoinsUpToTheCap ()
	{
		// Starting with 35 current, one purchase reaches the cap of 36 that the labels show.
		PlayerPrefs.SetInt ("TotalCurrent", 35);
		Start ();
		Click ("MainMenu", "PlayBtn");
		Wait (0.5f);
		Store store = Find<Store> ();
		// Only TotalCurrent was set, so 100 coins, 15 meat and 2 air strikes are what the store
		// shows without stored values.
		Assert.Equal ("100", store.lbl_totalCoins.text);
		Assert.Equal ("15/36", store.lbl_meat.text);
		Assert.Equal ("2/36", store.lbl_airStrikes.text);

		Click ("Store", "BtnPressed_Meat");
		Click ("Store", "BtnPressed_AirStrikes");
		Click ("Store", "BtnPressed_Current");
		// The three purchases cost 30 coins together (100 to 70) and add one to each stock.
		Assert.Equal (70, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Equal (16, PlayerPrefs.GetInt ("TotalMeats"));
		Assert.Equal (3, PlayerPrefs.GetInt ("TotalAirStrikes"));
		Assert.Equal ("36/36", store.lbl_current.text);
		// At the cap the purchase is refused without notice: no coins are taken and no
		// not-enough-coins notice appears.
		Click ("Store", "BtnPressed_Current");
		Assert.Equal (70, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.False (Shown ("NotEnoughCoins"));

		// Seven air strikes spend the remaining 70 coins at 10 each, with no notice.
		for (int i = 0; i < 7; i++) {
			Click ("Store", "BtnPressed_AirStrikes");
		}
		Assert.Equal ("0", store.lbl_totalCoins.text);
		Assert.False (Shown ("NotEnoughCoins"));
		// With 0 coins the meat purchase leaves the stock at 16 and shows the notice at the first
		// button's position. The notice is gone again after 1.1 s.
		Click ("Store", "BtnPressed_Meat");
		Assert.Equal (16, PlayerPrefs.GetInt ("TotalMeats"));
		Assert.Equal (store.btns [0].position, GameObject.Find ("NotEnoughCoins").transform.position);
		Wait (1.1f);
		Assert.False (Shown ("NotEnoughCoins"));

		// Play in the Store opens the mode selector. Back from there returns to the Store, and a
		// second Back returns to the main menu.
		Click ("Store", "Btn_Play");
		Assert.True (Shown ("ModeSelector"));
		Wait (0.1f);
		Back ();
		Assert.True (Shown ("Store"));
		Wait (0.1f);
		Back ();
		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("Store"));
	}

	[Fact]
	public void ModeSelectorOpensOnlyTheUnlockedModes ()
	{
		// With 4 stages unlocked, time trial (index 0) and survival (index 1) both show the
		// keep-out sprite, and clicking them starts nothing.
		PlayerPrefs.SetInt ("TotalUnlockedStages", 4);
		Start ();
		OpenModeSelector ();
		ModeSelectorUIController selector = Find<ModeSelectorUIController> ();
		Assert.Equal ("keep-out", selector.btnSprite [0].normalSprite);
		Assert.Equal ("keep-out", selector.btnSprite [1].normalSprite);
		Click ("ModeSelector", "SurvivalMode");
		Click ("ModeSelector", "TimeTrailMode");
		Wait (0.6f);
		Assert.True (Shown ("ModeSelector"));
		Assert.False (Shown ("GamePlayUI"));

		Click ("ModeSelector", "BackToMenu");
		Wait (0.6f);
		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("ModeSelector"));

		// Raising the stored count to 6 before reopening unlocks survival but not time trial.
		PlayerPrefs.SetInt ("TotalUnlockedStages", 6);
		OpenModeSelector ();
		Wait (0.1f);
		selector = Find<ModeSelectorUIController> ();
		Assert.Equal ("keep-out", selector.btnSprite [0].normalSprite);
		Assert.Equal ("survival-mode", selector.btnSprite [1].normalSprite);
		Click ("ModeSelector", "TimeTrailMode");
		Wait (0.6f);
		Assert.False (Shown ("GamePlayUI"));
		Click ("ModeSelector", "SurvivalMode");
		Wait (0.6f);
		Assert.False (Shown ("ModeSelector"));
		// Survival is recorded as mode 2, and the stage picker test records story as mode 1.
		Assert.Equal (2, Find<GameManager> ().sel_mode);
		Assert.True (Shown ("GamePlayUI"));
	}

	[Fact]
	public void StoryOpensTheStagePickerAndItsBackKeyReturns ()
	{
		// 11 unlocked stages are enough to open time trial, which then shows its own sprite.
		PlayerPrefs.SetInt ("TotalUnlockedStages", 11);
		Start ();
		OpenModeSelector ();
		Assert.Equal ("time-mode", Find<ModeSelectorUIController> ().btnSprite [0].normalSprite);
		Click ("ModeSelector", "StoryMode");
		Wait (0.6f);
		Assert.True (Shown ("Stages_StoryMode"));
		Assert.False (Shown ("ModeSelector"));
		// Back from the stage picker returns to the mode selector.
		Back ();
		Assert.True (Shown ("ModeSelector"));
		Assert.False (Shown ("Stages_StoryMode"));
	}

	[Fact]
	public void StagePickerShowsOpenStagesAndStarsAndStartsOnlyThose ()
	{
		// 22 unlocked stages and 2 stars stored for stage 2 decide how the stage buttons look.
		PlayerPrefs.SetInt ("TotalUnlockedStages", 22);
		PlayerPrefs.SetInt ("StarsAchievedInThisLevel_2", 2);
		Start ();
		OpenModeSelector ();
		Click ("ModeSelector", "StoryMode");
		Wait (0.6f);
		StageClicked two = GameObject.Find ("Stage2").GetComponent<StageClicked> ();
		Assert.Equal ("level-button", two.GetComponent<UIButton> ().normalSprite);
		// Stars are shown by index: with 2 stars, stars[1] is on and stars[2] is off.
		Assert.True (two.lblIndex.activeSelf);
		Assert.True (two.stars [1].activeSelf);
		Assert.False (two.stars [2].activeSelf);
		// Stage 23, one past the unlocked count, gets the lock sprite and hides its number.
		StageClicked locked = GameObject.Find ("Stage23").GetComponent<StageClicked> ();
		Assert.Equal ("level-button-lock", locked.GetComponent<UIButton> ().normalSprite);
		Assert.False (locked.lblIndex.activeSelf);

		Assert.False (Shown ("Left"));
		// One step right puts Panel1 at -500 and Panel2 at 0, so the panels sit 500 units apart.
		// After the step the Left arrow shows.
		Click ("Stages_StoryMode", "RightBtnPressed");
		Wait (0.2f);
		Assert.Equal (-500f, GameObject.Find ("Panel1").transform.localPosition.x, 3);
		Assert.Equal (0f, GameObject.Find ("Panel2").transform.localPosition.x, 3);
		Assert.True (Shown ("Left"));
		// A second step reaches the last panel, where the Right arrow is hidden. Left then brings
		// Panel1 back to -500.
		Click ("Stages_StoryMode", "RightBtnPressed");
		Wait (0.2f);
		Assert.False (Shown ("Right"));
		Click ("Stages_StoryMode", "LeftBtnPressed");
		Wait (0.2f);
		Assert.Equal (-500f, GameObject.Find ("Panel1").transform.localPosition.x, 3);

		// Clicking locked stage 23 does nothing. Clicking stage 22 starts it and stores it as the
		// selected story stage.
		Click ("Stage23", "StageBtnClicked");
		Assert.True (Shown ("Stages_StoryMode"));
		Assert.False (Shown ("GamePlayUI"));
		Click ("Stage22", "StageBtnClicked");
		Assert.False (Shown ("Stages_StoryMode"));
		Assert.Equal (22, Find<GameManager> ().selectedStageStoryMode);
		Assert.Equal (1, Find<GameManager> ().sel_mode);
	}
}
