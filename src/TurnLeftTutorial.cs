/*
 * Runs a one-time "swipe left" tutorial. When the player enters this trigger, it shows the
 * tutorial hand, trail and text through the shared LevelManager and sets the shared target time
 * scale to 0. Update then reads a press-and-drag gesture. A quick, long enough leftward drag moves
 * the player one lane left, restores time and hides the tutorial. Every frame, Update also eases
 * Time.timeScale toward LevelManager.timescale.
 */
using UnityEngine;

public class TurnLeftTutorial : MonoBehaviour {

	/// <summary>
	/// Start of the current drag, timed with unscaled time so it keeps counting while the game is
	/// paused.
	/// </summary>
	private float fingerStartTime = 0.0f;
	private Vector3 fingerStartPos = Vector3.zero;

	private bool isSwipe;
	
	/// <summary>
	/// Drag thresholds: distance in controlsCamera world units, time in unscaled seconds.
	/// </summary>
	private float minSwipeDist = 0.5f;
	private float maxSwipeTime = 0.7f;

	private Camera controlsCamera;

	/// <summary>
	/// Set only by the trigger, so gestures are ignored until the tutorial has opened.
	/// </summary>
	bool canSwipeLeft;

	void Awake() {
		controlsCamera = GameObject.Find("ControlsCamera").GetComponent<Camera> ();
	}

	void OnTriggerEnter(Collider coll) {
		if (coll.tag == "Player") {

			LevelManager.levelManager.gamePanelAnimator.SetTrigger("TurnLeftTutorial");
			LevelManager.levelManager.tutorialHand.SetActive(true);
			LevelManager.levelManager.tutorialSwipeTrail.SetActive(true);
			LevelManager.levelManager.tutorialText.text = "Swipe left to change side";
			LevelManager.levelManager.tutorialTextShade.text = "Swipe left to change side";
			// Only a target; the Lerp at the end of Update brings Time.timeScale down to it.
			LevelManager.timescale = 0;
			LevelManager.tutorialOpened = true;

			canSwipeLeft = true;
		}
	}

	void Update() {

		if (Input.GetMouseButtonDown (0))
		{
			isSwipe = true;
			fingerStartTime = Time.unscaledTime;
			// Screen position is turned into world units so minSwipeDist does not depend on screen
			// resolution.
			fingerStartPos = controlsCamera.ScreenToWorldPoint(Input.mousePosition);
		}

		if (Input.GetMouseButton (0) && isSwipe && canSwipeLeft)
		{
			float gestureTime = Time.unscaledTime - fingerStartTime;
			float gestureDist = (controlsCamera.ScreenToWorldPoint(Input.mousePosition) - fingerStartPos).magnitude;
            
			if (gestureTime < maxSwipeTime && gestureDist > minSwipeDist && LevelManager.gameStarted && !LevelManager.levelManager.player.GetComponent<PlayerControlls>().dead)
			{
				Vector2 direction = (controlsCamera.ScreenToWorldPoint(Input.mousePosition) - fingerStartPos);
				
				Vector2 swipeType = Vector2.zero;
                
                // The larger axis decides the swipe. (-0.8, 0.3) gives (-1, 0), a left swipe. A
                // tie, or a mostly vertical drag, gives an up/down type that is ignored here.
                if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                {
                    swipeType = Vector2.right * Mathf.Sign(direction.x);
                }
                else
                {
                    swipeType = Vector2.up * Mathf.Sign(direction.y);
                }
				

				if (swipeType.x != 0.0f)
                {
                    if (swipeType.x < 0.0f)
                    {
						// MOVE LEFT
						if (LevelManager.levelManager.player.GetComponent<PlayerControlls>().currentLane > -1)
						{
							LevelManager.levelManager.player.GetComponent<PlayerControlls>().currentLane--;
						}

						if (LevelManager.levelManager.player.GetComponent<PlayerControlls>().grounded)
						{
							LevelManager.levelManager.player.GetComponent<PlayerControlls>().anim.SetTrigger("ChangeLaneLeft");
						}

						// Clearing isSwipe needs a new press before another swipe counts. Clearing
						// canSwipeLeft ends the tutorial for good.
						isSwipe = false;
						canSwipeLeft = false;
						Time.timeScale = 1;
						LevelManager.timescale = 1;
						LevelManager.levelManager.tutorialText.text = string.Empty;
						LevelManager.levelManager.tutorialTextShade.text = string.Empty;
						LevelManager.tutorialOpened = false;
						LevelManager.levelManager.gamePanelAnimator.SetTrigger("BackFromTutorial");
						LevelManager.levelManager.tutorialHand.SetActive(false);
						LevelManager.levelManager.tutorialSwipeTrail.SetActive(false);

                    }
				}
			}
			
			//PlayerMoveLeft or PlayerMoveRight
			if (LevelManager.levelManager.player.GetComponent<PlayerControlls>().currentLane <= -1)
			{
				LevelManager.levelManager.player.GetComponent<PlayerControlls>().xPosition = -LevelManager.levelManager.player.GetComponent<PlayerControlls>().lanesDistance;
			}
			else if (LevelManager.levelManager.player.GetComponent<PlayerControlls>().currentLane == 0)
			{
				LevelManager.levelManager.player.GetComponent<PlayerControlls>().xPosition = 0;
			}
			else
			{
				LevelManager.levelManager.player.GetComponent<PlayerControlls>().xPosition = LevelManager.levelManager.player.GetComponent<PlayerControlls>().lanesDistance;

			}
		}

		

		// Time.deltaTime is scaled, so each step gets smaller as time slows. From 1 at 0.02 s per
		// frame, the factor 0.1 gives 0.9. Snapping below 0.17 stops it from creeping toward 0
		// forever.
		Time.timeScale = Mathf.Lerp(Time.timeScale, LevelManager.timescale, 5 * Time.deltaTime);

		if (Time.timeScale < 0.17f)
		{
			Time.timeScale = 0;
		}
	}
}
