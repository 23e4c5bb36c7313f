/*
 * Keeps three on/off settings, music, sound and vibration, as 0/1 integers in PlayerPrefs and
 * shows each one as a button that switches between a normal and a mute sprite set. Awake writes a
 * default of 1 for any missing key, loads the flags and sets the sprites. Each button method plays
 * a click, flips its flag, swaps the sprites and saves the flag. Music takes effect at once as the
 * main camera's audio volume, while SoundManager reads the sound flag before every clip it plays.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour {

	public UIButton btn_music;
	public UIButton btn_sound;
	public UIButton btn_vibration;

	int music;
	int sound;
	int vibration;
	SoundManager _refSoundManager;

	void Awake()
	{
		if(!PlayerPrefs.HasKey("Music"))
		{
			PlayerPrefs.SetInt("Music", 1);
		}
		if(!PlayerPrefs.HasKey("Sound"))
		{
			PlayerPrefs.SetInt("Sound", 1);
		}
		if(!PlayerPrefs.HasKey("Vibration"))
		{
			PlayerPrefs.SetInt("Vibration", 1);
		}

		music = PlayerPrefs.GetInt("Music", 1);
		sound = PlayerPrefs.GetInt("Sound", 1);
		vibration = PlayerPrefs.GetInt("Vibration", 1);
		// The 0/1 flag is used directly as the volume, so 1 is full volume and 0 is silence.
		Camera.main.audio.volume = music;

		// A stored value other than 0 or 1 matches no branch and leaves the button's sprites as
		// they are.
		if(music == 1)
		{
			btn_music.normalSprite = "music";
			btn_music.hoverSprite = "music_press";
			btn_music.pressedSprite = "music_press";
		}
		else if(music == 0)
		{
			btn_music.normalSprite = "music-mute";
			btn_music.hoverSprite = "music-mute_press";
			btn_music.pressedSprite = "music-mute_press";
		}

		if(sound == 1)
		{
			btn_sound.normalSprite = "sound";
			btn_sound.hoverSprite = "sound_press";
			btn_sound.pressedSprite = "sound_press";
		}
		else if(sound == 0)
		{
			btn_sound.normalSprite = "sound-mute";
			btn_sound.hoverSprite = "sound-mute_press";
			btn_sound.pressedSprite = "sound-mute_press";
		}

		if(vibration == 1)
		{
			btn_vibration.normalSprite = "vib";
			btn_vibration.hoverSprite = "vib_press";
			btn_vibration.pressedSprite = "vib_press";
		}
		else if(vibration == 0)
		{
			btn_vibration.normalSprite = "vib-mute";
			btn_vibration.hoverSprite = "vib-mute_press";
			btn_vibration.pressedSprite = "vib-mute_press";
		}

	}


	public void Btn_Music()
	{
		BtnClicked();
		// Only 0 and 1 toggle; any other stored value is saved back unchanged and the sprites stay
		// the same.
		if(music == 0)
		{
			music = 1;
			btn_music.normalSprite = "music";
			btn_music.hoverSprite = "music_press";
			btn_music.pressedSprite = "music_press";
		}
		else if(music == 1)
		{
			music = 0;
			btn_music.normalSprite = "music-mute";
			btn_music.hoverSprite = "music-mute_press";
			btn_music.pressedSprite = "music-mute_press";
		}
		PlayerPrefs.SetInt("Music", music);
		Camera.main.audio.volume = music;
	}

	public void Btn_Sound()
	{
		BtnClicked();
		if(sound == 0)
		{
			sound = 1;
			btn_sound.normalSprite = "sound";
			btn_sound.hoverSprite = "sound_press";
			btn_sound.pressedSprite = "sound_press";
		}
		else if(sound == 1)
		{
			sound = 0;
			btn_sound.normalSprite = "sound-mute";
			btn_sound.hoverSprite = "sound-mute_press";
			btn_sound.pressedSprite = "sound-mute_press";
		}
		// Nothing else is needed here, since SoundManager checks this key each time it plays a
		// clip.
		PlayerPrefs.SetInt("Sound", sound);
	}

	public void Btn_Viberation()
	{
		BtnClicked();
		if(vibration == 0)
		{
			vibration = 1;
			btn_vibration.normalSprite = "vib";
			btn_vibration.hoverSprite = "vib_press";
			btn_vibration.pressedSprite = "vib_press";
		}
		else if(vibration == 1)
		{
			vibration = 0;
			btn_vibration.normalSprite = "vib-mute";
			btn_vibration.hoverSprite = "vib-mute_press";
			btn_vibration.pressedSprite = "vib-mute_press";
		}
		// Vibration is only stored and shown by this class.
		PlayerPrefs.SetInt("Vibration", vibration);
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
