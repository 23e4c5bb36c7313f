/*
 * Runs the store, where coins kept in PlayerPrefs buy meat, current and air strikes, each capped
 * at 36. Awake writes starting amounts on first run and loads the item counts, and Start loads the
 * coin total. Update redraws the labels every frame, so a purchase only has to change the fields
 * and save them. Escape returns to the main menu and Play opens the mode selector; each loads a UI
 * prefab under the UIRoot and destroys the store.
 */
using UnityEngine;

public class Store : MonoBehaviour {

	int totalCoinsInStock;

	public UILabel lbl_meat;
	public UILabel lbl_current;
	public UILabel lbl_airStrikes;
	public UILabel lbl_totalCoins;

	int meat;
	int current;
	int airStrikes;

	public Transform[] btns;

	SoundManager _refSoundManager;

	void Awake()
	{
		// First-run stock is 100 coins, 15 meat, 2 current and 2 air strikes.
		if(!PlayerPrefs.HasKey("TotalCoins"))
		{
			PlayerPrefs.SetInt("TotalCoins", 100);
		}
		if(!PlayerPrefs.HasKey("TotalMeats"))
		{
			PlayerPrefs.SetInt("TotalMeats", 15);
		}
		if(!PlayerPrefs.HasKey("TotalCurrent"))
		{
			PlayerPrefs.SetInt("TotalCurrent", 2);
		}
		if(!PlayerPrefs.HasKey("TotalAirStrikes"))
		{
			PlayerPrefs.SetInt("TotalAirStrikes", 2);
		}

		meat = PlayerPrefs.GetInt("TotalMeats", 0);
		current = PlayerPrefs.GetInt("TotalCurrent", 0);
		airStrikes = PlayerPrefs.GetInt("TotalAirStrikes", 0);

		GoogleAnalyticsV3 _refAnalytics = FindObjectOfType<GoogleAnalyticsV3>();
		if(_refAnalytics != null)
		{
			_refAnalytics.LogScreen("SmackZombiesFree_Store");
		}

	}

	// Use this for initialization
	void Start () {

		totalCoinsInStock = PlayerPrefs.GetInt("TotalCoins", 0);
	}
	
	// Update is called once per frame
	void Update () {

		lbl_meat.text = meat+"/36";
		lbl_current.text = current+"/36";
		lbl_airStrikes.text = airStrikes+"/36";
		lbl_totalCoins.text = totalCoinsInStock.ToString();

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject mainMenu = Instantiate(Resources.Load("UI/MainMenu"), new Vector3(0f, 0f, 0f), Quaternion.Euler(0f,0f,0f)) as GameObject;
			mainMenu.transform.parent = FindObjectOfType<UIRoot>().transform;
			mainMenu.transform.localPosition = new Vector3(0f, 0f, 0f);
			mainMenu.transform.localScale = new Vector3(1f, 1f, 1f);
			Destroy(this.gameObject);
		}
	}

	public void BtnPressed_Meat()
	{
		BtnClicked();
		// Meat costs 5 coins, and both the new coin total and the new count are written to
		// PlayerPrefs right after the purchase.
		if(totalCoinsInStock >= 5 && meat < 36)
		{
			totalCoinsInStock -= 5;
			PlayerPrefs.SetInt("TotalCoins", totalCoinsInStock);
			meat++;
			PlayerPrefs.SetInt("TotalMeats", meat);
		}
		else if(!(totalCoinsInStock >= 5 && meat == 36))
		{
			// Shown when coins are short, or when the count is above 36 despite enough coins; at
			// exactly 36 with enough coins nothing happens. For example, 3 coins shows the popup,
			// while 20 coins and 36 meat shows nothing.
			NotEnoughCoinsGenerator(btns[0].localPosition);
		}
	}

	public void BtnPressed_Current()
	{
		BtnClicked();
		// Current costs 15 coins and air strikes cost 10; otherwise these follow the meat
		// purchase, with btns[1] and btns[2] placing their popups.
		if(totalCoinsInStock >= 15 && current < 36)
		{
			totalCoinsInStock -= 15;
			PlayerPrefs.SetInt("TotalCoins", totalCoinsInStock);
			current++;
			PlayerPrefs.SetInt("TotalCurrent", current);
		}
		else if(!(totalCoinsInStock >= 15 && current == 36))
		{
			NotEnoughCoinsGenerator(btns[1].localPosition);
		}
	}

	public void BtnPressed_AirStrikes()
	{
		BtnClicked();
		if(totalCoinsInStock >= 10 && airStrikes < 36)
		{
			totalCoinsInStock -= 10;
			PlayerPrefs.SetInt("TotalCoins", totalCoinsInStock);
			airStrikes++;
			PlayerPrefs.SetInt("TotalAirStrikes", airStrikes);
		}
		else if(!(totalCoinsInStock >= 10 && airStrikes == 36))
		{
			NotEnoughCoinsGenerator(btns[2].localPosition);
		}
	}

	public void Btn_Play()
	{
		BtnClicked();
		GameObject modeSelector = Instantiate(Resources.Load("UI/ModeSelector"), new Vector3(0f, 0f, 0f), Quaternion.Euler(0f,0f,0f)) as GameObject;
		modeSelector.transform.parent = FindObjectOfType<UIRoot>().transform;
		modeSelector.transform.localPosition = new Vector3(0f, 0f, 0f);
		modeSelector.transform.localScale = new Vector3(1f, 1f, 1f);
		Destroy(this.gameObject);
	}

	void NotEnoughCoinsGenerator(Vector3 pos)
	{
		// The popup is placed under the UIRoot at the pressed button's local position.
		GameObject popup = Instantiate(Resources.Load("UI/NotEnoughCoins"), new Vector3(0f, 0f, 0f), Quaternion.Euler(0f,0f,0f)) as GameObject;
		popup.transform.parent = FindObjectOfType<UIRoot>().transform;
		popup.transform.localPosition = pos;
		popup.transform.localScale = new Vector3(1f, 1f, 1f);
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
