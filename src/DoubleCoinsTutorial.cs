/*
 * When the player enters this trigger, freezes play and shows the power-ups tutorial panel; the
 * next click hides it and resumes play. The visibility flag stops the panel from opening again
 * while it is shown and gates the click, so Show and Hide alternate. Both LevelManager.timescale
 * and Time.timeScale are set to zero and back to one together.
 */
using UnityEngine;

public class DoubleCoinsTutorial : MonoBehaviour {

	private bool doubleCoinsTutVisible;

	private void DoubleCoinsTutorialShow ()
	{
		LevelManager.tutorialOpened = true;
		
		LevelManager.levelManager.tutorialPowerUps.SetActive (true);
		LevelManager.levelManager.gamePanelAnimator.Play ("PowerUpsTutorial");
		LevelManager.timescale = 0.0f;
		Time.timeScale = 0.0f;
		doubleCoinsTutVisible = true;
	}

	private void DoubleCoinsTutorialHide ()
	{
		doubleCoinsTutVisible = false;
		LevelManager.timescale = 1.0f;
		Time.timeScale = 1.0f;
		LevelManager.levelManager.tutorialPowerUps.SetActive (false);
		LevelManager.levelManager.gamePanelAnimator.Play ("FadeFromBlack");
		LevelManager.tutorialOpened = false;
	}

	private void OnTriggerEnter (Collider coll)
	{
		if (coll.tag == "Player" && !doubleCoinsTutVisible) 
		{
			DoubleCoinsTutorialShow();
		}
	}

	private void Update ()
	{
		if (Input.GetMouseButtonDown (0) && doubleCoinsTutVisible) 
		{						
			DoubleCoinsTutorialHide ();
		}
	}
}
