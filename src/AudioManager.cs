/*
 * Awake gives the object two audio sources, one holding the menu music and one for one-shot
 * effects, so every call must come after Awake. Each on/off flag is read only when a call is made,
 * so music turned on later stays silent until PlayMenuAudio runs again.
 */
using UnityEngine;

/// <summary>
/// Plays the menu music while music is on (Data.YinyueKai) and the game's sounds while sound is on
/// (Data.ShenyinKai).
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;
	public AudioClip MenuMusic;
	public AudioClip MedkitSound;
	public AudioClip WinSound;
	public AudioClip FailSound;
	public AudioClip TimeDownSound;
	AudioSource music;
	AudioSource sound;

	void Awake ()
	{
		instance = this;
		music = gameObject.AddComponent<AudioSource> ();
		music.clip = MenuMusic;
		sound = gameObject.AddComponent<AudioSource> ();
	}

	void Start ()
	{
		PlayMenuAudio ();
	}

	public void PlayMenuAudio ()
	{
		if (Data.YinyueKai) {
			music.Play ();
		}
	}

	public void PauseMusic ()
	{
		music.Pause ();
	}

	public void DrinkMedkitSound ()
	{
		PlaySound (MedkitSound);
	}

	public void PlayWin ()
	{
		PlaySound (WinSound);
	}

	public void PlayFail ()
	{
		PlaySound (FailSound);
	}

	public void TimeDownAudio ()
	{
		PlaySound (TimeDownSound);
	}

	void PlaySound (AudioClip clip)
	{
		if (Data.ShenyinKai) {
			// PlayOneShot lets effects overlap on the one source.
			sound.PlayOneShot (clip);
		}
	}
}
