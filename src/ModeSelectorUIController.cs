/*
 * Runs the mode-selection panel. Start skins the two mode buttons as open or locked from the
 * stored unlocked-stage count, and the handlers start story, survival or time-trial play. Each
 * mode handler sends an interstitial-ad request; after that, survival needs 5 unlocked stages and
 * time trial needs 10. When a mode is allowed, BtnActivity plays the click sound, waits 0.5 s,
 * then opens the story stage list, asks GameManager to load mode 2 or 3, or returns to the main
 * menu, and it destroys this panel in each case. Escape returns to the Store panel.
 */
using UnityEngine;
using System.Collections;

public class ModeSelectorUIController : MonoBehaviour {
	/// <summary>
	/// Index 0 is the time-trial button and index 1 the survival button, judging by the sprites
	/// Start gives them; at least two entries are needed.
	/// </summary>
	public UIButton[] btnSprite;
	SoundManager _refSoundManager;

	void Awake () {

	}

	void Start () {

	// Defaults to 1, the same value the main menu seeds on first launch.
	int unlockedStages = 	PlayerPrefs.GetInt("TotalUnlockedStages",1);
		// From 10 both buttons look open. From 5 to 9 only survival does. Below 5 both show
		// keep-out, as the mode buttons start nothing then.
		if(unlockedStages >= 10)
		{
			btnSprite[0].normalSprite = "time-mode";
			btnSprite[0].hoverSprite = "time-mode_press";
			btnSprite[0].pressedSprite = "time-mode_press";
			btnSprite[1].normalSprite = "survival-mode";
			btnSprite[1].hoverSprite = "survival-mode_press";
			btnSprite[1].pressedSprite = "survival-mode_press";
		}
		else if(unlockedStages < 10 && unlockedStages >= 5)
		{
			btnSprite[0].normalSprite = "keep-out";
			btnSprite[0].hoverSprite = "keep-out_press";
			btnSprite[0].pressedSprite = "keep-out_press";
			btnSprite[1].normalSprite = "survival-mode";
			btnSprite[1].hoverSprite = "survival-mode_press";
			btnSprite[1].pressedSprite = "survival-mode_press";
		}
		else
		{
			btnSprite[0].normalSprite = "keep-out";
			btnSprite[0].hoverSprite = "keep-out_press";
			btnSprite[0].pressedSprite = "keep-out_press";
			btnSprite[1].normalSprite = "keep-out";
			btnSprite[1].hoverSprite = "keep-out_press";
			btnSprite[1].pressedSprite = "keep-out_press";
		}
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape replaces this panel with a new Store panel under UIRoot, with its local
			// position and scale reset after parenting.
			GameObject _ObjToGen_store = Instantiate(Resources.Load("UI/Store")
			                                                         ,new Vector3(0,0,0)
			                                                         ,Quaternion.Euler(0,0,0)) as GameObject;
			_ObjToGen_store.transform.parent = FindObjectOfType<UIRoot>().transform;
			_ObjToGen_store.transform.localPosition = new Vector3(0,0,0);
			_ObjToGen_store.transform.localScale = new Vector3(1,1,1);
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Story mode has no unlock check.
	/// </summary>
	public void StoryMode()
	{
		if(GameObject.Find("GoogleMobileAdsObj"))
		{
			GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowInterstitial");
		}
		StartCoroutine(BtnActivity(1));
	}
	
	public void SurvivalMode()
	{
		if(GameObject.Find("GoogleMobileAdsObj"))
		{
			GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowInterstitial");
		}

        // The ad request above is sent even when the mode is still locked and the tap is then
        // ignored.
        if (PlayerPrefs.GetInt("TotalUnlockedStages", 1) < 5) { 
            return; }

		StartCoroutine(BtnActivity(2));
	}
	
	public void TimeTrailMode()
	{
		if(GameObject.Find("GoogleMobileAdsObj"))
		{
			GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowInterstitial");
		}
        if (PlayerPrefs.GetInt("TotalUnlockedStages", 1) < 10){
            return;
        }

		StartCoroutine(BtnActivity(3));
	}

    /// <summary>
    /// Returns to the main menu with no ad request and no unlock check.
    /// </summary>
    public void BackToMenu()
    {
       
        StartCoroutine(BtnActivity(4));
    }
	
	IEnumerator BtnActivity(int type)
	{
		BtnClicked();
		// Scaled time, so this wait does not finish while timeScale is 0.
		yield return new WaitForSeconds(.5f);
		
		if(type == 1)
		{
			GameObject stages = Instantiate(Resources.Load("UI/Stages_StoryMode")
			                                      ,new Vector3(0,0,0)
			                                      ,Quaternion.Euler(0,0,0)) as GameObject;
			stages.transform.parent = FindObjectOfType<UIRoot>().transform;
			stages.transform.localPosition = new Vector3(0,0,0);
			stages.transform.localScale = new Vector3(1,1,1);
			Destroy(this.gameObject);
		}
		if(type == 2)
		{
			// If no GameManager exists, the panel is still destroyed and no stage loads.
			if(FindObjectOfType<GameManager>())
			{
				FindObjectOfType<GameManager>().LoadStage(2);
			}
			Destroy(this.gameObject);
		}
		if(type == 3)
		{
			if(FindObjectOfType<GameManager>())
			{
				FindObjectOfType<GameManager>().LoadStage(3);
			}
			Destroy(this.gameObject);
		}
        if (type == 4)
        {
            GameObject mainMenu = Instantiate(Resources.Load("UI/MainMenu")
                                                  , new Vector3(0, 0, 0)
                                                  , Quaternion.Euler(0, 0, 0)) as GameObject;
            mainMenu.transform.parent = FindObjectOfType<UIRoot>().transform;
            mainMenu.transform.localPosition = new Vector3(0, 0, 0);
            mainMenu.transform.localScale = new Vector3(1, 1, 1);
            Destroy(this.gameObject);
        }
	}
	
	void BtnClicked()
	{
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
