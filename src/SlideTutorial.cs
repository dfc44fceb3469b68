/*
 * Teaches the slide swipe. Entering the trigger disables its collider so it fires only once, shows
 * the swipe-down hint and sets LevelManager.timescale to zero. While canSlide is set, Update times
 * presses through the ControlsCamera in unscaled time. On a fast downward swipe it starts the
 * player's slide by setting slideStartTime, swapping in the sliding collider and triggering the
 * animation, then restores both timescales and hides the hint.
 */
using UnityEngine;

public class SlideTutorial : MonoBehaviour {

	private float fingerStartTime;
	private bool isSwipe;
	private GameObject player;
	private Vector3 fingerStartPos = Vector3.zero;
	
	/// <summary>
	/// A swipe here needs a 0.5-unit move within 0.7 seconds, which is more distance than the 0.2
	/// units the player's own controls need.
	/// </summary>
	private float minSwipeDist = 0.5f;
	private float maxSwipeTime = 0.7f;
	
	private Camera controlsCamera;
	
	private bool canSlide;
	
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
			LevelManager.levelManager.gamePanelAnimator.SetTrigger ("SlideTutorial");
			LevelManager.levelManager.tutorialHand.SetActive (true);
			LevelManager.levelManager.tutorialSwipeTrail.SetActive (true);
			LevelManager.levelManager.tutorialText.text =  "Swipe down to slide";
			LevelManager.levelManager.tutorialTextShade.text = "Swipe down to slide";
			LevelManager.tutorialOpened = true;
			
			// Only the game's own timescale is zeroed. Swipe timing uses unscaled time, which keeps
			// advancing when Time.timeScale eases to a stop.
			LevelManager.timescale = 0.0f;
			
			canSlide = true;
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
		
		if (Input.GetMouseButton (0) && isSwipe && canSlide)
		{		
			float gestureTime = Time.unscaledTime - fingerStartTime;
			float gestureDist = (controlsCamera.ScreenToWorldPoint(Input.mousePosition) - fingerStartPos).magnitude;
			// The gesture is tested on every frame the button is held. For example, a 0.6-unit
			// move after 0.3 s counts, but after 0.8 s it is ignored.
			if (gestureTime < maxSwipeTime && gestureDist > minSwipeDist && LevelManager.gameStarted && !player.GetComponent<PlayerControlls>().dead)
			{
				Vector2 direction = controlsCamera.ScreenToWorldPoint (Input.mousePosition) - fingerStartPos;
				Vector2 swipeType = Vector2.zero;
				
				// The larger axis wins, so (0.3, -0.6) counts as downward and gives swipeType.y of
				// -1. Only downward swipes act here.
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
					if (swipeType.y < 0)
					{
						{
							
							Time.timeScale = 1.0f;
							LevelManager.timescale = 1.0f;
							// Writing slideStartTime directly lets PlayerControlls.Update restore
							// the normal collider and its canSlide once Time.time passes it by 0.7
							// s.
							player.GetComponent<PlayerControlls>().slideStartTime = Time.time;
							player.GetComponent<PlayerControlls>().playerCollider.SetActive (false);
							player.GetComponent<PlayerControlls>().slidingCollider.SetActive (true);
							player.GetComponent<PlayerControlls>().anim.SetTrigger ("Slide");							
							isSwipe = false;
							canSlide = false;
							player.GetComponent<PlayerControlls>().PlaySlideSound();
							LevelManager.levelManager.tutorialText.text = string.Empty;
							LevelManager.levelManager.tutorialTextShade.text = string.Empty;
							LevelManager.tutorialOpened = false;

							LevelManager.levelManager.tutorialHand.SetActive(false);
							LevelManager.levelManager.tutorialSwipeTrail.SetActive(false);
							LevelManager.levelManager.gamePanelAnimator.SetTrigger("BackFromTutorial");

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
