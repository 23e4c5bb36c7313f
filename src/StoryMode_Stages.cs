/*
 * Drives the story-mode stage selector, which shows three panels of stage buttons one at a time.
 * currPanelIndex tracks the visible panel. Update hides the left arrow on panel 1 and the right
 * arrow on panel 3, and each arrow press shifts the index and tweens all three panels 500 units
 * sideways. StageClicked calls StartGame, which passes the stage to GameManager and removes the
 * selector; Escape opens the mode selector instead.
 */
using UnityEngine;

public class StoryMode_Stages : MonoBehaviour {

	/// <summary>
	/// Starts on the first panel, and it stays within 1 to 3 only because the arrow that would
	/// leave that range is hidden.
	/// </summary>
	int currPanelIndex = 1;
	int selectedStage;

	bool isLeft;
	bool isRight;

	public GameObject[] btns;
	public GameObject[] panels;

	SoundManager _refSoundManager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(currPanelIndex == 1)
		{
			btns[0].SetActive(false);
		}
		else if(currPanelIndex == 3)
		{
			btns[1].SetActive(false);
		}
		else
		{
			// Going from panel 1 or 3 to panel 2 shows both arrows again. Going from 2 to 3 hides
			// only the right arrow, and the left one stays on from panel 2.
			btns[0].SetActive(true);
			btns[1].SetActive(true);
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject modeSelector = Instantiate(Resources.Load("UI/ModeSelector"), new Vector3(0f, 0f, 0f), Quaternion.Euler(0f,0f,0f)) as GameObject;
			modeSelector.transform.parent = FindObjectOfType<UIRoot>().transform;
			modeSelector.transform.localPosition = new Vector3(0f, 0f, 0f);
			modeSelector.transform.localScale = new Vector3(1f, 1f, 1f);
			Destroy(this.gameObject);
		}
	}

	public void StartGame(int stage)
	{
		BtnClicked();
		selectedStage = stage;
		if(FindObjectOfType<GameManager>())
		{
			// Mode 1 is story mode, started at the chosen stage.
			FindObjectOfType<GameManager>().LoadStage(1, selectedStage);
		}
		Destroy(this.gameObject);
	}

	public void LeftBtnPressed()
	{
		BtnClicked();
		currPanelIndex --;
		panels[0].GetComponent<TweenPosition>().enabled = true;
		panels[1].GetComponent<TweenPosition>().enabled = true;
		panels[2].GetComponent<TweenPosition>().enabled = true;
		// Each tween runs from the panel's current x to 500 units to the right, with y set to 0,
		// so one press brings the panel on the left into view.
		panels[0].GetComponent<TweenPosition>().from = new Vector3(panels[0].transform.localPosition.x, 0f);
		panels[0].GetComponent<TweenPosition>().to = new Vector3(panels[0].transform.localPosition.x + 500f, 0f);
		panels[1].GetComponent<TweenPosition>().from = new Vector3(panels[1].transform.localPosition.x, 0f);
		panels[1].GetComponent<TweenPosition>().to = new Vector3(panels[1].transform.localPosition.x + 500f, 0f);
		panels[2].GetComponent<TweenPosition>().from = new Vector3(panels[2].transform.localPosition.x, 0f);
		panels[2].GetComponent<TweenPosition>().to = new Vector3(panels[2].transform.localPosition.x + 500f, 0f);
		// The tweens are switched off after five times the current deltaTime, which is about 0.083
		// seconds at 60 frames per second.
		Invoke("MethodLeftFalse", Time.deltaTime * 5f);
	}

	public void RightBtnPressed()
	{
		BtnClicked();
		currPanelIndex ++;
		panels[0].GetComponent<TweenPosition>().enabled = true;
		panels[1].GetComponent<TweenPosition>().enabled = true;
		panels[2].GetComponent<TweenPosition>().enabled = true;
		panels[0].GetComponent<TweenPosition>().from = new Vector3(panels[0].transform.localPosition.x, 0f);
		panels[0].GetComponent<TweenPosition>().to = new Vector3(panels[0].transform.localPosition.x - 500f, 0f);
		panels[1].GetComponent<TweenPosition>().from = new Vector3(panels[1].transform.localPosition.x, 0f);
		panels[1].GetComponent<TweenPosition>().to = new Vector3(panels[1].transform.localPosition.x - 500f, 0f);
		panels[2].GetComponent<TweenPosition>().from = new Vector3(panels[2].transform.localPosition.x, 0f);
		panels[2].GetComponent<TweenPosition>().to = new Vector3(panels[2].transform.localPosition.x - 500f, 0f);
		Invoke("MethodRightFalse", Time.deltaTime * 5f);
	}

	void MethodLeftFalse()
	{
		panels[0].GetComponent<TweenPosition>().enabled = false;
		panels[1].GetComponent<TweenPosition>().enabled = false;
		panels[2].GetComponent<TweenPosition>().enabled = false;
		// This also cancels any other pending call of this method, such as one left by a quick
		// second press.
		CancelInvoke("MethodLeftFalse");
	}

	void MethodRightFalse()
	{
		panels[0].GetComponent<TweenPosition>().enabled = false;
		panels[1].GetComponent<TweenPosition>().enabled = false;
		panels[2].GetComponent<TweenPosition>().enabled = false;
		CancelInvoke("MethodRightFalse");
	}

	void BtnClicked()
	{
		// Every button here, the arrows included, also sends the ad object a message to show an
		// interstitial when that object exists.
		if(GameObject.Find("GoogleMobileAdsObj"))
		{
			GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowHeyzapInterstitials");
		}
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
