/*
 * Awake stores its object's AudioSource in a static for other scripts.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static AudioSource runningSound;

	private void Awake ()
	{
		runningSound = GetComponent<AudioSource> ();
	}
}
