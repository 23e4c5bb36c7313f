/*
 * Runs the main menu panel. On start it restores game time, shows the ad banner, seeds the
 * unlocked-stage count and logs analytics, and its button handlers swap the menu for other panels.
 * Play and Help go through the BtnActivity coroutine, which plays the click sound, waits 0.4 s,
 * then creates the Store or Help panel under the UIRoot and destroys this menu. Exit, the Escape
 * key and the settings toggle act at once, and two buttons open store web pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuUIController : MonoBehaviour {

	SoundManager _refSoundManager;

    /// <summary>
    /// Static, so it outlives this menu being destroyed and rebuilt: the analytics session starts
    /// once per app run, while the screen is logged on every visit.
    /// </summary>
    private static bool isSessionStart = false;

	void Start () {
        // Restores timeScale, which the in-game pause sets to 0; BtnActivity's WaitForSeconds uses
        // scaled time and would not finish at 0.
        Time.timeScale = 1;
		if(GameObject.Find("GoogleMobileAdsObj"))
		{
			GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowBanner");
		}
		
		// First launch unlocks stage 1. The mode selector reads this key to gate survival and time
		// trial.
		if(!PlayerPrefs.HasKey("TotalUnlockedStages"))
		{
			PlayerPrefs.SetInt("TotalUnlockedStages",1);
		}
		// Google Analytics
		GoogleAnalyticsV3 googleAnalytics = FindObjectOfType<GoogleAnalyticsV3>();
		if( googleAnalytics != null ){
			if(isSessionStart == false){
				googleAnalytics.StartSession();
                isSessionStart = true;
			}
			googleAnalytics.LogScreen("SmackZombiesFree_MainMenu");
		}
	}
	
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject _ObjToGen_ExitMenu = Instantiate(Resources.Load("UI/ExitMenu")
			                                           ,new Vector3(0,0,0)
			                                           ,Quaternion.Euler(0,0,0)) as GameObject;
			_ObjToGen_ExitMenu.transform.parent = FindObjectOfType<UIRoot>().transform;
			_ObjToGen_ExitMenu.transform.localPosition = new Vector3(0,0,0);
			_ObjToGen_ExitMenu.transform.localScale = new Vector3(1,1,1);
			// The exit menu replaces this one, and destroying this object also stops any running
			// BtnActivity coroutine.
			Destroy(this.gameObject);
		}
	}
	
	public void PlayBtn()
	{
		StartCoroutine(BtnActivity(1));
	}
	
	public void HelpBtn()
	{
		StartCoroutine(BtnActivity(2));
	}
	
	public void RateUs()
	{
		BtnClicked();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zennetor.smack.zombies.free");
	}
	public void MoreGames()
	{
		BtnClicked();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Zennetor+Technology+Group");
	}
	public void ExitBtn()
	{
		BtnClicked();
		GameObject _ObjToGen_ExitMenu = Instantiate(Resources.Load("UI/ExitMenu")
		                                            ,new Vector3(0,0,0)
		                                            ,Quaternion.Euler(0,0,0)) as GameObject;
		_ObjToGen_ExitMenu.transform.parent = FindObjectOfType<UIRoot>().transform;
		_ObjToGen_ExitMenu.transform.localPosition = new Vector3(0,0,0);
		_ObjToGen_ExitMenu.transform.localScale = new Vector3(1,1,1);
		Destroy(this.gameObject);
	}
	/// <summary>
	/// Toggles the settings panel: it creates one if none exists, and otherwise destroys the
	/// existing one after 0.01 s.
	/// </summary>
	public void SettingsBtn()
	{
		BtnClicked();
		if(!FindObjectOfType<SettingsMenu>())
		{
			GameObject _ObjToGen_settings = Instantiate(Resources.Load("UI/SettingsMenu")
			                                            ,new Vector3(0,0,0)
			                                            ,Quaternion.Euler(0,0,0)) as GameObject;
			_ObjToGen_settings.transform.parent = FindObjectOfType<UIRoot>().transform;
			_ObjToGen_settings.transform.localPosition = new Vector3(0,0,0);
			_ObjToGen_settings.transform.localScale = new Vector3(1,1,1);
		}
		else if(FindObjectOfType<SettingsMenu>())
		{
			Destroy(FindObjectOfType<SettingsMenu>().gameObject,.01f);
		}
	}
	public void Achievements()
	{
		BtnClicked();
		// Does nothing if no leaderboard_implementation is in the scene.
		if(FindObjectOfType<leaderboard_implementation>())
		{
			FindObjectOfType<leaderboard_implementation>().show_ach();
		}
	}
	
	/// <summary>
	/// Type 1 (Play) opens the Store and first removes any open settings panel. Type 2 opens Help.
	/// Both destroy this menu, and any other value only plays the sound.
	/// </summary>
	IEnumerator BtnActivity(int type)
	{
		BtnClicked();
		yield return new WaitForSeconds(.4f);
		
		if(type == 1)
		{
			if(FindObjectOfType<SettingsMenu>())
			{
				Destroy(FindObjectOfType<SettingsMenu>().gameObject);
			}
			// load store here
			GameObject store = Instantiate(Resources.Load("UI/Store")
			                                      ,new Vector3(0,0,0)
			                                      ,Quaternion.Euler(0,0,0)) as GameObject;
			store.transform.parent = FindObjectOfType<UIRoot>().transform;
			store.transform.localPosition = new Vector3(0,0,0);
			store.transform.localScale = new Vector3(1,1,1);
			Destroy(this.gameObject);
		}
		if(type == 2)
		{
			GameObject help = Instantiate(Resources.Load("UI/Help")
			                                      ,new Vector3(0,0,0)
			                                      ,Quaternion.Euler(0,0,0)) as GameObject;
			help.transform.parent = FindObjectOfType<UIRoot>().transform;
			help.transform.localPosition = new Vector3(0,0,0);
			help.transform.localScale = new Vector3(1,1,1);
			Destroy(this.gameObject);
		}
	}
	
	void BtnClicked()
	{
		// The SoundManager is cached after the first lookup by tag.
		if(_refSoundManager == null)
		{
			_refSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
		}
		if(_refSoundManager != null)
		{
			_refSoundManager.BtnPressed();
		}
	}
}
