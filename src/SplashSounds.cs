/*
 * Exposes methods that play the logo sound and the chasing sound.
 */
using UnityEngine;

public class SplashSounds : MonoBehaviour {

	public AudioSource logoSound;
	public AudioSource chasingSound;

	public void PlayLogoSound ()
	{
		logoSound.Play ();
	}

	public void PlayChasingSound ()
	{
		chasingSound.Play ();
	}
}
