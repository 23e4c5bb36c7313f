/*
 * Drives the in-game heads-up display. Each frame it redraws the wave progress bar, the score and
 * the level label, and in mode 3 it runs a 90-second clock that ends the game through GameManager.
 * CheckMode picks which life sprites and labels a mode shows, and DisplayLifes keeps the life
 * sprites matched to a count and saves scores when that count reaches zero. The pause and power-up
 * handlers react to button taps. The power-ups spend counts kept in PlayerPrefs, and each
 * EnablerDisabler method greys out and locks its button once its count is zero; InputManager adds
 * to currScore directly.
 */
using UnityEngine;

public class GamePlayUI : MonoBehaviour {
	public UILabel lbl_score;
	public UISlider lbl_waveNo;
	public UILabel lbl_time;
	/// <summary>
	/// Seconds elapsed on the time-trial clock; Update stops adding to it once it reaches 90.
	/// </summary>
	public float counter_time;
	public UILabel lbl_level;


	/// <summary>
	/// Life sprites in order: DisplayLifes shows the first N of them for N lives. CheckMode indexes
	/// 0 to 2, so at least three entries are needed.
	/// </summary>
	public UISprite[] lifes;

	[HideInInspector]
	public int currScore;
	[HideInInspector]
	public int currentWave;
	[HideInInspector]
	public int totalWaves;
	[HideInInspector]
	public int remainingLifes;
    /// <summary>
    /// Set only by CheckMode; Update runs the clock only when it is 3.
    /// </summary>
    int selectedMode;

    /// <summary>
    /// Power-up buttons, greyed out and made untappable by the EnablerDisabler methods when their
    /// stored stock is zero.
    /// </summary>
    public UISprite meatWala;
    public UISprite currentWala;
    public UISprite bombWala;

	GameManager _refGameManager;

    /// <summary>
    /// Mode 1 shows all three lives and the level label, mode 2 shows the lives alone, and mode 3
    /// hides lives and level and shows the clock. Other values change nothing, and modes 1 and 2
    /// hide nothing, so objects keep whatever state they already had.
    /// </summary>
    public void CheckMode(int mode)
    {
        selectedMode = mode;
        if (selectedMode==1)
        {
            lifes[0].gameObject.SetActive(true);
            lifes[1].gameObject.SetActive(true);
            lifes[2].gameObject.SetActive(true);
            lbl_level.gameObject.SetActive(true);
        }
        if (selectedMode==2)
        {
            lifes[0].gameObject.SetActive(true);
            lifes[1].gameObject.SetActive(true);
            lifes[2].gameObject.SetActive(true);
        }
        if (selectedMode==3)
        {
            lbl_level.gameObject.SetActive(false);
            lbl_time.gameObject.SetActive(true);
            lifes[0].gameObject.SetActive(false);
            lifes[1].gameObject.SetActive(false);
            lifes[2].gameObject.SetActive(false);
        }
    }
	void Start () {

        // The banner is hidden only when the object named GoogleMobileAdsObj is in the scene; the
        // request is sent by method name through SendMessage.
        if (GameObject.Find("GoogleMobileAdsObj"))
        {
            GameObject.Find("GoogleMobileAdsObj").SendMessage("HideBanner");
        }
        // Every run starts with three lives, matching the three life sprites.
        remainingLifes = 3;
        _refGameManager = FindObjectOfType<GameManager>();
        // Sets the starting look of each power-up button from its stored stock.
        MeatBtnEnablerDisabler();
        CurrentBtnEnablerDisabler();
        AirStrikeBtnEnablerDisabler();
	}

    void MeatBtnEnablerDisabler()
    {
        // A positive stock shows the button and enables its collider, which taps need. A stock of
        // zero greys it to (122,122,122) and disables the collider. A negative count matches
        // neither branch and leaves the button as it was.
        if (PlayerPrefs.GetInt("TotalMeats", 0) > 0)
        {
            meatWala.color = new Color(255, 255, 255, 255);
            meatWala.GetComponent<Collider>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("TotalMeats", 0) == 0)
        {
            meatWala.color = new Color32(122, 122, 122, 255);
            meatWala.GetComponent<Collider>().enabled = false;
        }
    }

    void CurrentBtnEnablerDisabler()
    {
        if (PlayerPrefs.GetInt("TotalCurrent", 0) > 0)
        {
            currentWala.color = new Color(255, 255, 255, 255);
            currentWala.GetComponent<Collider>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("TotalCurrent", 0) == 0)
        {
            currentWala.color = new Color32(122, 122, 122, 255);
            currentWala.GetComponent<Collider>().enabled = false;
        }
    }

    void AirStrikeBtnEnablerDisabler()
    {
        if (PlayerPrefs.GetInt("TotalAirStrikes", 0) > 0)
        {
            bombWala.color = new Color(255, 255, 255, 255);
            bombWala.GetComponent<Collider>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("TotalAirStrikes", 0) == 0)
        {
            bombWala.color = new Color32(122, 122, 122, 255);
            bombWala.GetComponent<Collider>().enabled = false;
        }
    }

	void Update () {
		// The wave count is the stage's, which the spawner gives GameManager. If it is 0, the float
		// division gives NaN or infinity instead of throwing.
		lbl_waveNo.value = (float)currentWave/_refGameManager.totalWaves;
		lbl_score.text = "Score:\n" + currScore;

		// The level label looks up GameManager again each frame instead of using _refGameManager.
		lbl_level.text = "Level:\n" + FindObjectOfType<GameManager>().selectedStageStoryMode.ToString();

		// The clock advances only while a mode-3 game has started, is not paused and is not over.
		if(_refGameManager != null && _refGameManager.isGameStarts && !_refGameManager.isGamePause && !_refGameManager.isGameOver && selectedMode == 3)
		{
			if(counter_time < 90)
			{
				counter_time += Time.deltaTime;

				// Example: counter_time 75.4 gives 01 minutes and 15 seconds, shown as "01:15".
				string minutes = Mathf.Floor(counter_time/60).ToString("00");
				string seconds = Mathf.Floor(counter_time%60).ToString("00");
				lbl_time.text = minutes+":"+seconds;
			}
			else
			{
				// Setting isGameOver first makes the guard above false on later frames, so
				// GameCompleted_TimeTrialMode runs once.
				_refGameManager.isGameOver = true;
				_refGameManager.GameCompleted_TimeTrialMode();
			}
		}
	}

	/// <summary>
	/// Shows one life sprite for each life left. At zero lives it stores the run score, and it also
	/// writes the high score on a tie.
	/// </summary>
	public void DisplayLifes(int lives)
	{
		remainingLifes = lives;
		// With lives 2 and three sprites, sprites 0 and 1 show and sprite 2 hides; a count above
		// the sprite count shows them all.
		for (int i=0 ; i<lifes.Length ; i++) 
		{
			if(remainingLifes > i)
			{
				lifes[i].gameObject.SetActive(true);
			}
			else
			{
				lifes[i].gameObject.SetActive(false);
			}
		}

		if(remainingLifes == 0)
		{
			PlayerPrefs.SetInt("currentScore",currScore);
			// HighScore reads as 0 when it is unset, so the first lost run with a non-negative
			// score writes it.
			if(currScore >= PlayerPrefs.GetInt("HighScore",0))
			{
				PlayerPrefs.SetInt("HighScore",currScore);
			}
		}
	}


	public void Btn_Pause()
	{
		if(_refGameManager.isGameStarts && !_refGameManager.isGamePause && _refGameManager.isGameOver)
		{
			return;
		}
		
		Time.timeScale = 0;
		// No second panel opens while a completed, game-over or pause screen exists.
		if(FindObjectOfType<GameCompleted>() || FindObjectOfType<GameOver>() || FindObjectOfType<PausedMenu>())
		{
			return;
		}
		if(_refGameManager != null)
		{
			_refGameManager.isGamePause = true;
			// The menu is parented under UIRoot, and then its local position and scale are reset.
			// Setting transform.parent keeps the world pose the object was created with, so
			// without the reset it would not sit centred at scale 1.
			GameObject _ObjToGen_pausedMenu = Instantiate(Resources.Load("UI/PausedMenu")
			                                              ,new Vector3(0,0,0)
			                                              ,Quaternion.Euler(0,0,0)) as GameObject;
			_ObjToGen_pausedMenu.transform.parent = FindObjectOfType<UIRoot>().transform;
			_ObjToGen_pausedMenu.transform.localPosition = new Vector3(0,0,0);
			_ObjToGen_pausedMenu.transform.localScale = new Vector3(1,1,1);
		}
	}
    /// <summary>
    /// Spends one meat and sets the lure flag on the spawner chosen by GameManager.sel_mode: 1 is
    /// the plain spawner, 2 the survival spawner and 3 the time-trial spawner. The button is
    /// refreshed either way, so it greys out after the last meat.
    /// </summary>
    public void Btn_Meat()
    {
        if (PlayerPrefs.GetInt("TotalMeats", 0) >= 1)
        {
            PlayerPrefs.SetInt("TotalMeats", PlayerPrefs.GetInt("TotalMeats") - 1);
            if (_refGameManager.sel_mode == 1)
            {
                FindObjectOfType<EnemySpawner>().ismeatlureEffected = true;
            }
            else if (_refGameManager.sel_mode == 2)
            {
                FindObjectOfType<EnemySpawnerForSurvivalMode>().ismeatlureEffected = true;
            }
            else if (_refGameManager.sel_mode == 3)
            {
                FindObjectOfType<EnemySpawnerForTimeTrialMode>().ismeatlureEffected = true;
            }
        }
        MeatBtnEnablerDisabler();
    }
    /// <summary>
    /// Spends one current and places a HeavyCurrent prefab at the centre of the UI root; the button
    /// is refreshed afterwards.
    /// </summary>
    public void Btn_Current()
    {
        if (PlayerPrefs.GetInt("TotalCurrent", 0) >= 1)
        {
            PlayerPrefs.SetInt("TotalCurrent", PlayerPrefs.GetInt("TotalCurrent") - 1);
            GameObject _ObjToGen_powerCurrent = Instantiate(Resources.Load("UI/HeavyCurrent")
                                                              , new Vector3(0, 0, 0)
                                                              , Quaternion.Euler(0, 0, 0)) as GameObject;
            _ObjToGen_powerCurrent.transform.parent = FindObjectOfType<UIRoot>().transform;
            _ObjToGen_powerCurrent.transform.localPosition = new Vector3(0, 0, 0);
            _ObjToGen_powerCurrent.transform.localScale = new Vector3(1, 1, 1);
        }
        CurrentBtnEnablerDisabler();
    }
    /// <summary>
    /// With a stock of zero nothing happens, not even a button refresh.
    /// </summary>
    public void Btn_AirStrike()
    {
        if (PlayerPrefs.GetInt("TotalAirStrikes", 0) >= 1)
        {
            PlayerPrefs.SetInt("TotalAirStrikes",PlayerPrefs.GetInt("TotalAirStrikes")-1);
            // Every Zombie and Hand not already killed is marked killed and counted through
            // ZombieKilledCounter. Each is destroyed after 0.5 s so its fade tween can play.
            foreach (GameObject zombie in GameObject.FindGameObjectsWithTag("Zombie"))
            {
                if (zombie.GetComponent<ZombieMovement>().isThisZombieKilled)
                    continue;
                zombie.GetComponent<ZombieMovement>().isThisZombieKilled = true;
                // Stopped, so one struck near the bottom does not also cost a life.
                zombie.GetComponent<ZombieMovement>().movementFactor = 0;
                zombie.GetComponent<UISpriteAnimation>().enabled = false;
                zombie.GetComponent<UISprite>().spriteName = "die_00";
                zombie.GetComponent<TweenAlpha>().enabled = true;
                // Each enemy is counted once, because the killed-flag check above skips enemies
                // that were already counted.
                _refGameManager.ZombieKilledCounter();
                Destroy(zombie, 0.5f);
            }
            foreach (GameObject hand in GameObject.FindGameObjectsWithTag("Hand"))
            {
                if (hand.GetComponent<ZombieMovement>().isThisZombieKilled)
                    continue;
                hand.GetComponent<ZombieMovement>().isThisZombieKilled = true;
                hand.GetComponent<UISpriteAnimation>().enabled = false;
                hand.GetComponent<UISprite>().spriteName = "die_00";
                hand.GetComponent<TweenAlpha>().enabled = true;
                hand.GetComponent<ZombieMovement>().movementFactor = 0;
                // Cancelling the hand's pending MethodToDestroyHand call leaves the 0.5 s Destroy
                // below as the only thing that removes it.
                hand.GetComponent<ZombieMovement>().CancelInvoke("MethodToDestroyHand");
                _refGameManager.ZombieKilledCounter();
                Destroy(hand, 0.5f);
            }
            AirStrikeBtnEnablerDisabler();
        }
    }
}
