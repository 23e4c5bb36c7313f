/*
 * Drives the game-over overlay that GameManager instantiates from Resources. When it is created it
 * plays the game-over sound and logs the mode and stage to analytics. In Start it submits the
 * round's score and unlocks achievements from saved kill counts for each colour. Its public
 * Restart and Home play the button sound. Restart hands back to GameManager.Restart and removes
 * this overlay, and Home reloads the scene.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {
	/// <summary>
	/// Found in Awake. Restart depends on it, and the logged event reads sel_mode and
	/// selectedStageStoryMode from it.
	/// </summary>
	private GameManager _refGameManager;
	/// <summary>
	/// Cached on first use, from the object tagged SoundManager.
	/// </summary>
	private SoundManager _refSoundManager;
	// Use this for initialization
	void Awake () {
		_refGameManager=FindObjectOfType<GameManager>();
		
		if(_refSoundManager==null)
		{			
			_refSoundManager=GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
		}
		if(_refSoundManager!=null)
		{		
			_refSoundManager.GameOver();
		}

		// The event action carries the mode and its value carries the stage, so a round outside
		// story mode logs whichever stage number was last stored.
		GoogleAnalyticsV3 _refGoogleAnalytics=FindObjectOfType<GoogleAnalyticsV3>();

		if(_refGoogleAnalytics!=null)
		{
			_refGoogleAnalytics.LogScreen("SmackZombiesFree_GameOver");
			_refGoogleAnalytics.LogEvent(new EventHitBuilder()
			                             .SetEventCategory("SmackZombiesFree_GameOver : ")
			                             .SetEventAction("  "+_refGameManager.sel_mode)
			                             .SetEventValue(_refGameManager.selectedStageStoryMode));
			
		}
	}
	
	void Start(){

		// Achievement 1 is sent at every game over once the saved FirstDone value equals 1.
		if(PlayerPrefs.GetInt("FirstDone",0)==1){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(1);
			}
		}

		// The round's score goes to the leaderboard.
		if(FindObjectOfType<leaderboard_implementation>()){
			// Reads currScore while the round's UI still holds it, before Restart sets it back to
			// 0.
			FindObjectOfType<leaderboard_implementation>().submit_scores(FindObjectOfType<GamePlayUI>().currScore);
		}

		// Each colour unlocks every tier its saved count has reached: 50, 200, 1000, 10000, 25000
		// and 100000.
		if(PlayerPrefs.GetInt("BlueZombieKilled",0)>=100000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(24);
			}
		}if(PlayerPrefs.GetInt("BlueZombieKilled",0)>=25000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(20);
			}
		}if(PlayerPrefs.GetInt("BlueZombieKilled",0)>=10000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(16);
			}
		}if(PlayerPrefs.GetInt("BlueZombieKilled",0)>=1000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(12);
			}
		}if(PlayerPrefs.GetInt("BlueZombieKilled",0)>=200){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(8);
			}
		}if(PlayerPrefs.GetInt("BlueZombieKilled",0)>=50){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(4);
			}
		}
		if(PlayerPrefs.GetInt("GreenZombieKilled",0)>=100000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(22);
			}
		}if(PlayerPrefs.GetInt("GreenZombieKilled",0)>=25000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(18);
			}
		}if(PlayerPrefs.GetInt("GreenZombieKilled",0)>=10000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(14);
			}
		}if(PlayerPrefs.GetInt("GreenZombieKilled",0)>=1000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(10);
			}
		}if(PlayerPrefs.GetInt("GreenZombieKilled",0)>=200){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(6);
			}
		}if(PlayerPrefs.GetInt("GreenZombieKilled",0)>=50){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(2);
			}
		}
		if(PlayerPrefs.GetInt("GreyZombieKilled",0)>=100000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(23);
			}
		}if(PlayerPrefs.GetInt("GreyZombieKilled",0)>=25000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(19);
			}
		}if(PlayerPrefs.GetInt("GreyZombieKilled",0)>=10000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(15);
			}
		}if(PlayerPrefs.GetInt("GreyZombieKilled",0)>=1000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(11);
			}
		}if(PlayerPrefs.GetInt("GreyZombieKilled",0)>=200){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(7);
			}
		}if(PlayerPrefs.GetInt("GreyZombieKilled",0)>=50){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(3);
			}
		}if(PlayerPrefs.GetInt("HandZombieKilled",0)>=100000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(25);
			}
		}if(PlayerPrefs.GetInt("HandZombieKilled",0)>=25000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(21);
			}
		}if(PlayerPrefs.GetInt("HandZombieKilled",0)>=10000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(17);
			}
		}if(PlayerPrefs.GetInt("HandZombieKilled",0)>=1000){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(13);
			}
		}if(PlayerPrefs.GetInt("HandZombieKilled",0)>=200){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(9);
			}
		}if(PlayerPrefs.GetInt("HandZombieKilled",0)>=50){
			if(FindObjectOfType<leaderboard_implementation>()){ 
				FindObjectOfType<leaderboard_implementation>().unlock_ach(5);
			}
		}
	}

	/// <summary>
	/// Asks the object named GoogleMobileAdsObj, if present, to show an interstitial, then restarts
	/// the same mode. It removes this overlay afterwards, because GameManager's guard skips
	/// creating a new game-over screen while a GameOver exists.
	/// </summary>
	public void Restart(){
		if(GameObject.Find("GoogleMobileAdsObj")){
			GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowHeyzapInterstitials");
		}
		BtnClicked();
		_refGameManager.Restart();
		Destroy(gameObject);
	}

	/// <summary>
	/// Reloads the loaded scene, which discards all gameplay state instead of resetting it field by
	/// field.
	/// </summary>
	public void Home(){

		if(GameObject.Find("GoogleMobileAdsObj")){
			GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowInterstitial");
		}
		BtnClicked();
		Application.LoadLevel(Application.loadedLevel);

	}

	/// <summary>
	/// Plays the button sound, fetching the SoundManager by tag if it is not yet cached.
	/// </summary>
	private void BtnClicked()
	{
		if(_refSoundManager==null)
		{			
			_refSoundManager=GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
		}
		if(_refSoundManager!=null)
		{		
			_refSoundManager.BtnPressed();
		}
	}
}
