/*
 * When the player enters this trigger, shows the power-ups tutorial panel and sets both timescales
 * to zero. The next click restores both timescales, fades in from black and clears the player's
 * tutorial flag.
 */
using UnityEngine;

public class EndTutorial : MonoBehaviour {

	private bool endTutorialTutVisible;
	
	private void EndTutorialShow ()
	{
		LevelManager.tutorialOpened = true;
		
		LevelManager.levelManager.tutorialPowerUps.SetActive (true);
		LevelManager.levelManager.gamePanelAnimator.Play ("PowerUpsTutorial");
		LevelManager.timescale = 0.0f;
		Time.timeScale = 0.0f;
		endTutorialTutVisible = true;
	}
	
	private void EndTutorialHide ()
	{
		endTutorialTutVisible = false;
		LevelManager.timescale = 1.0f;
		Time.timeScale = 1.0f;
		LevelManager.levelManager.tutorialPowerUps.SetActive (false);
		LevelManager.levelManager.gamePanelAnimator.Play ("FadeFromBlack");
		LevelManager.tutorialOpened = false;
		// Clearing tutorial lets PlayerControlls.Update handle swipes again. The object named
		// Player is looked up by name on every hide.
		GameObject.Find ("Player").GetComponent<PlayerControlls> ().tutorial = false;
	}
	
	private void OnTriggerEnter (Collider coll)
	{
		if (coll.tag == "Player" && !endTutorialTutVisible) 
		{
			EndTutorialShow();
		}
	}
	
	private void Update ()
	{
		if (Input.GetMouseButtonDown (0) && endTutorialTutVisible) 
		{						
			EndTutorialHide ();
		}
	}
}
