using UnityEngine;

/// <summary>
/// Plays the music clips on the Music source and the short sounds on the Sound source.
/// </summary>
public class SoundController : MonoBehaviour
{
	public static SoundController instance;
	public AudioSource Music;
	public AudioSource Sound;
	public AudioClip MainMenuMusic;
	public AudioClip InGameMusic;
	public AudioClip GameUp;
	public AudioClip GameOver;
	public AudioClip ButtonClick;

	void Awake ()
	{
		instance = this;
	}

	public void PlayMainMenuMusic ()
	{
		Play (Music, MainMenuMusic);
	}

	public void PlayInGameMusic ()
	{
		Play (Music, InGameMusic);
	}

	public void PlayGameUp ()
	{
		Play (Sound, GameUp);
	}

	public void PlayGameOver ()
	{
		Play (Sound, GameOver);
	}

	public void PlayButtonClick ()
	{
		Play (Sound, ButtonClick);
	}

	void Play (AudioSource Source, AudioClip Clip)
	{
		Source.clip = Clip;
		Source.Play ();
	}
}
