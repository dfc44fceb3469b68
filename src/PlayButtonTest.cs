/*
 * Logs a message when the play button is pressed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class PlayButtonTest : MonoBehaviour {

	public void PlayPressed ()
	{		
		Debug.Log ("Play button pressed!");
	}
}
