/*
 * Sets up one stage button on the stage-select screen. It compares its stageIndex with the stored
 * count of unlocked stages and shows either an open button with up to three stars or a locked
 * button. On click it asks StoryMode_Stages to start that stage.
 */
using UnityEngine;

public class StageClicked : MonoBehaviour {

	private UIButton btnSprite;
	public int stageIndex;
	public GameObject lblIndex;
	public GameObject[] stars;

	SoundManager _refSoundManager;

	// Use this for initialization
	void Awake()
	{
		btnSprite = this.gameObject.GetComponent<UIButton>();

		// With no key stored, only stage 1 is open; with TotalUnlockedStages at 3, for example,
		// stages 1 to 3 are open and stage 4 shows the lock.
		if(stageIndex <= PlayerPrefs.GetInt("TotalUnlockedStages", 1))
		{
			if(btnSprite != null)
			{
				btnSprite.normalSprite = "level-button";
				btnSprite.hoverSprite = "level-button-open_press";
				btnSprite.pressedSprite = "level-button-open_press";
				lblIndex.SetActive(true);
			}
			int starCount = PlayerPrefs.GetInt("StarsAchievedInThisLevel_"+stageIndex, 0);

			// A star count outside 0 to 3 matches no branch and leaves the stars as they were set
			// up in the scene.
			if(starCount == 0)
			{
				stars[0].SetActive(false);
				stars[1].SetActive(false);
				stars[2].SetActive(false);
			}
			else if(starCount == 1)
			{
				stars[0].SetActive(true);
				stars[1].SetActive(false);
				stars[2].SetActive(false);
			}
			else if(starCount == 2)
			{
				stars[0].SetActive(true);
				stars[1].SetActive(true);
				stars[2].SetActive(false);
			}
			else if(starCount == 3)
			{
				stars[0].SetActive(true);
				stars[1].SetActive(true);
				stars[2].SetActive(true);
			}
		}
		else if(stageIndex > PlayerPrefs.GetInt("TotalUnlockedStages", 1))
		{
			if(btnSprite != null)
			{
				btnSprite.normalSprite = "level-button-lock";
				btnSprite.hoverSprite = "level-button-lock_press";
				btnSprite.pressedSprite = "level-button-lock_press";			
				lblIndex.SetActive(false);
			}
		}
	}

	public void StageBtnClicked()
	{
		BtnClicked();
		// A locked stage still plays the click but starts nothing.
		if(stageIndex <= PlayerPrefs.GetInt("TotalUnlockedStages", 1))
		{
			if(FindObjectOfType<StoryMode_Stages>())
			{
				FindObjectOfType<StoryMode_Stages>().StartGame(stageIndex);
			}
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
