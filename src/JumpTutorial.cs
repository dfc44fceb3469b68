/*
 * Teaches the jump swipe. Entering the trigger disables its collider so it fires only once, shows
 * the swipe-up hint and sets LevelManager.timescale to zero. While canJump is set, Update reads
 * presses through the ControlsCamera and times them in unscaled time. On a fast enough upward
 * swipe it makes the player jump through its Rigidbody and PlayerControlls, restores both
 * timescales and hides the hint. It uses the same swipe classification as PlayerControlls but acts
 * only on upward swipes.
 */
using UnityEngine;

public class JumpTutorial : MonoBehaviour {

	private float fingerStartTime;
	private bool isSwipe;
	private GameObject player;
	private Vector3 fingerStartPos = Vector3.zero;
	
	/// <summary>
	/// The tutorial needs a 0.5-unit move within 0.7 seconds, which is more distance than the 0.2
	/// units PlayerControlls needs.
	/// </summary>
	private float minSwipeDist = 0.5f;
	private float maxSwipeTime = 0.7f;

	private Camera controlsCamera;

	private bool canJump;

	private void Awake ()
	{
		player = GameObject.Find ("Player");
		controlsCamera = GameObject.Find ("ControlsCamera").GetComponent<Camera> ();
	}

	private void OnTriggerEnter (Collider coll)
	{
		if (coll.tag == "Player") 
		{		
			GetComponent<Collider>().enabled = false;
			LevelManager.levelManager.gamePanelAnimator.SetTrigger ("JumpTutorial");
			LevelManager.levelManager.tutorialHand.SetActive (true);
			LevelManager.levelManager.tutorialSwipeTrail.SetActive (true);
			LevelManager.levelManager.tutorialText.text =  "Swipe up to jump";
			LevelManager.levelManager.tutorialTextShade.text = "Swipe up to jump";

			LevelManager.tutorialOpened = true;

			// Only the game's own timescale is zeroed. The swipe check times the gesture in
			// unscaled time, which keeps advancing when Time.timeScale eases to a stop.
			LevelManager.timescale = 0.0f;

			canJump = true;
		}
	}

	private void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			isSwipe = true;
			fingerStartTime = Time.unscaledTime;
			fingerStartPos = controlsCamera.ScreenToWorldPoint(Input.mousePosition);
		}

		if (Input.GetMouseButton (0) && isSwipe && canJump)
		{		
			float gestureTime = Time.unscaledTime - fingerStartTime;
			float gestureDist = (controlsCamera.ScreenToWorldPoint(Input.mousePosition) - fingerStartPos).magnitude;
			// The gesture is tested on every frame the button is held. For example, a 0.6-unit
			// move after 0.3 s counts as a swipe, but the same move after 0.8 s is ignored.
			if (gestureTime < maxSwipeTime && gestureDist > minSwipeDist && LevelManager.gameStarted && !player.GetComponent<PlayerControlls>().dead)
			{
				Vector2 direction = controlsCamera.ScreenToWorldPoint (Input.mousePosition) - fingerStartPos;
				Vector2 swipeType = Vector2.zero;
				
				// The larger axis wins, so a move of (0.4, 0.5) counts as an upward swipe. A tie
				// also counts as vertical.
				if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)) 
				{
					swipeType = Vector2.right * Mathf.Sign(direction.x);
				}
				else 
				{
					swipeType = Vector2.up * Mathf.Sign(direction.y);
				}
				
				if(swipeType.y != 0.0f) 
				{
					if (swipeType.y > 0)
					{
						{
							// Adding jumpStrength minus the current vertical speed sets the
							// vertical velocity to exactly jumpStrength, whatever it was before.
							player.GetComponent<Rigidbody> ().velocity += new Vector3 (0.0f, -player.GetComponent<Rigidbody> ().velocity.y + player.GetComponent<PlayerControlls>().jumpStrength, 0.0f);
							player.GetComponent<PlayerControlls>().anim.SetBool ("Sliding", false);
							player.GetComponent<PlayerControlls>().anim.SetTrigger ("Jump");
							isSwipe = false;
							canJump = false;
							Time.timeScale = 1.0f;
							LevelManager.timescale = 1.0f;
							player.GetComponent<PlayerControlls>().PlayJumpSound();
							LevelManager.levelManager.tutorialText.text = string.Empty;
							LevelManager.levelManager.tutorialTextShade.text = string.Empty;
							LevelManager.tutorialOpened = false;
							LevelManager.levelManager.gamePanelAnimator.SetTrigger("BackFromTutorial");
							LevelManager.levelManager.tutorialHand.SetActive(false);
							LevelManager.levelManager.tutorialSwipeTrail.SetActive(false);
							
						}
					} 
				}
			}
			// Maps currentLane to the player's target x: -1 or less gives -lanesDistance, 0 gives
			// 0, and anything above gives lanesDistance.
			if (player.GetComponent<PlayerControlls>().currentLane <= -1) 
			{
				player.GetComponent<PlayerControlls>().xPosition = -player.GetComponent<PlayerControlls>().lanesDistance;
			} else if (player.GetComponent<PlayerControlls>().currentLane == 0) 
			{
				player.GetComponent<PlayerControlls>().xPosition = 0.0f;
			} else {
				player.GetComponent<PlayerControlls>().xPosition = player.GetComponent<PlayerControlls>().lanesDistance;
			}
		}
	}
}
