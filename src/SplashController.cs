/*
 * Loads the MainMenu scene, or plays the logo sound, when called.
 */
using UnityEngine;

public class SplashController : MonoBehaviour {

	public AudioSource logoSound;

	public void LoadMainMenuLevel ()
	{
		Application.LoadLevel ("MainMenu");
	}

	public void PlayLogoSound ()
	{
		logoSound.Play ();
	}
}
