using UnityEngine;

/// <summary>
/// Stage-completed screen: plays the win sound and offers the next stage, a restart or a return to
/// the start of the scene, after GameOver's pattern.
/// </summary>
public class GameCompleted : MonoBehaviour {
	private GameManager _refGameManager;
	private SoundManager _refSoundManager;

	void Awake () {
		_refGameManager=FindObjectOfType<GameManager>();

		if(_refSoundManager==null)
		{
			_refSoundManager=GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
		}
		if(_refSoundManager!=null)
		{
			_refSoundManager.GameCompleted();
		}
	}

	public void Next(){
		BtnClicked();
		_refGameManager.Next();
		Destroy(gameObject);
	}

	public void Restart(){
		if(GameObject.Find("GoogleMobileAdsObj")){
			GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowHeyzapInterstitials");
		}
		BtnClicked();
		_refGameManager.Restart();
		Destroy(gameObject);
	}

	public void Home(){

		if(GameObject.Find("GoogleMobileAdsObj")){
			GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowInterstitial");
		}
		BtnClicked();
		Application.LoadLevel(Application.loadedLevel);

	}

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
