using UnityEngine;

/// <summary>
/// Exit dialog: confirm quits the app, cancel builds the main menu under UIRoot again and removes
/// this dialog.
/// </summary>
public class ExitMenu : MonoBehaviour {

	SoundManager _refSoundManager;

	public void YesBtn()
	{
		BtnClicked();
		Application.Quit();
	}

	public void NoBtn()
	{
		BtnClicked();
		GameObject _ObjToGen_mainMenu = Instantiate(Resources.Load("UI/MainMenu")
		                                           ,new Vector3(0,0,0)
		                                           ,Quaternion.Euler(0,0,0)) as GameObject;
		_ObjToGen_mainMenu.transform.parent = FindObjectOfType<UIRoot>().transform;
		_ObjToGen_mainMenu.transform.localPosition = new Vector3(0,0,0);
		_ObjToGen_mainMenu.transform.localScale = new Vector3(1,1,1);
		Destroy(this.gameObject);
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
