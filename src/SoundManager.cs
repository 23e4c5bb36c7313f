/*
 * Plays one-shot sound effects on its own AudioSource, each one only when the Sound preference is
 * 1. In Start it applies the Music preference as the main camera's volume.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip btnPressed;
	public AudioClip zombieSquashed;

	public AudioClip run;
	public AudioClip gameLost;
	public AudioClip gameWin;

	public AudioClip playerHit1;
	public AudioClip playerHit2;
	public AudioClip playerHit3;

	void Start()
	{
		Camera.main.audio.volume = PlayerPrefs.GetInt("Music", 1);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void BtnPressed()
	{
		// The preference is read on every call, so toggling Sound in the settings takes effect on
		// the next clip, and a missing key counts as on.
		if(PlayerPrefs.GetInt("Sound", 1) == 1)
		{
			this.gameObject.audio.PlayOneShot(btnPressed);
		}
	}

	public void GameOver()
	{
		if(PlayerPrefs.GetInt("Sound", 1) == 1)
		{
			this.gameObject.audio.PlayOneShot(gameLost);
		}
	}

	public void GameCompleted()
	{
		if(PlayerPrefs.GetInt("Sound", 1) == 1)
		{
			this.gameObject.audio.PlayOneShot(gameWin);
		}
	}

	public void PlayerHit_1()
	{
		if(PlayerPrefs.GetInt("Sound", 1) == 1)
		{
			this.gameObject.audio.PlayOneShot(playerHit1);
		}
	}

	public void PlayerHit_2()
	{
		if(PlayerPrefs.GetInt("Sound", 1) == 1)
		{
			this.gameObject.audio.PlayOneShot(playerHit2);
		}
	}

	public void PlayerHit_3()
	{
		if(PlayerPrefs.GetInt("Sound", 1) == 1)
		{
			this.gameObject.audio.PlayOneShot(playerHit3);
		}
	}

	public void ZombieSquashed()
	{
		if(PlayerPrefs.GetInt("Sound", 1) == 1)
		{
			this.gameObject.audio.PlayOneShot(zombieSquashed);
		}
	}
}
