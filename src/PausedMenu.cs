/*
 * Runs the pause menu's buttons. Each one first sets Time.timeScale back to 1. Then it resumes
 * play, restarts through the GameManager found in Awake, or reloads the current scene. Resume and
 * Restart then destroy the menu object; Home relies on the scene reload instead.
 */
using UnityEngine;

public class PausedMenu : MonoBehaviour
{
    GameManager _refGameManager;
    SoundManager _refSoundManager;

    void Awake()
    {
        _refGameManager = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ResumeBtn()
    {
        // Reset first so the game runs at normal speed again, whichever way play continues.
        Time.timeScale = 1.0f;
        if (_refGameManager != null)
        {
            _refGameManager.isGamePause = false;
            if (_refGameManager.sel_mode == 1)  // if zombie wave currently continuing, then instantiate a new zombie//
            {
                FindObjectOfType<EnemySpawner>().ZombieGeneratorFromWave();
            }
        }
        Destroy(this.gameObject);
    }

    public void Restart()
    {
        Time.timeScale = 1.0f;
        if(GameObject.Find("GoogleMobileAdsObj"))
        {
            GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowHeyzapInterstitials");
        }
        BtnClicked();
        _refGameManager.Restart();
        Destroy(this.gameObject);
    }

    public void Home()
    {
        Time.timeScale = 1.0f;
        if(GameObject.Find("GoogleMobileAdsObj"))
        {
            GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowInterstitial");
        }
        BtnClicked();
        Application.LoadLevel(Application.loadedLevel);
    }

    void BtnClicked()
    {
        // The SoundManager is found by tag on the first click and cached for later ones.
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
