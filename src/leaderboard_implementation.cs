/*
 * Connects the game to the Google Play Games social platform. The platform is activated only on
 * the first Awake, and Start signs the user in. Other methods report scores, unlock achievements
 * and show the leaderboard or achievement screens. Sign-in state is kept in a static flag shared
 * by every instance.
 */
using UnityEngine;
using GooglePlayGames;

using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class leaderboard_implementation : MonoBehaviour {
	
	static bool is_login,test_flag;
	
	public string[] achievments;

	void Awake()
	{
		if (!once_called) {
			once_called=true;
			PlayGamesPlatform.Activate ();
		}
	}
	public static bool once_called=false;
	// Use this for initialization
	void Start () {
		
		if (!is_login) {
			login_user ();
		}		
	}

	public void login_user()
	{
		Social.localUser.Authenticate ((bool success) => {
			if(success)
			{
				is_login=true;
			}
			else
			{
				is_login=false;
			}
		});
	}


	public void submit_scores(int score)
	{
		Social.ReportScore (score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
			if(success){
				test_flag=true;
			}		
			
		});		
	}
	
	public void show_leads()
	{
		// When not signed in, this only starts sign-in; the leaderboard is not shown afterwards.
		if (is_login) {
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
		} else {
			login_user ();
		}
	}
	
	public void show_ach()
	{
		if (is_login) {
			Social.ShowAchievementsUI();
			Debug.Log("Displaying");
		} else {
			Debug.Log("SignIn");
			login_user ();
		}
	}


	public void unlock_ach(int no)
	{
		// no must be a valid index into achievments. On success, 2 is stored under ach_unlocked_
		// plus the index.
		Social.ReportProgress (achievments [no], 100.0f, (bool success) => {
			if (success) 
			{
				PlayerPrefs.SetInt("ach_unlocked_"+no,2);
				Social.ShowAchievementsUI();	
			}
		});
	}
}
