/*
 * Runs a one-time "swipe right" tutorial on the same pattern as the left one. When the player
 * enters the trigger, it shows the tutorial UI and sets the shared target time scale to 0. A quick
 * rightward drag moves the player one lane right, sets Time.timeScale back to 1 and hides the UI.
 * Unlike the left version, it keeps its own player reference found by name, and it does not ease
 * Time.timeScale itself.
 */
using UnityEngine;

public class TurnRightTutorial : MonoBehaviour {

	private float fingerStartTime = 0.0f;
	private Vector3 fingerStartPos = Vector3.zero;

	private bool isSwipe;
	
	/// <summary>
	/// Same thresholds as the left tutorial, measured in world units and unscaled seconds.
	/// </summary>
	private float minSwipeDist = 0.5f;
	private float maxSwipeTime = 0.7f;

	private GameObject player;

	private Camera controlsCamera;

	bool canSwipeRight;

	void Awake()
	{
		// Looked up by object name once in Awake and then used for every PlayerControlls access.
		player = GameObject.Find("Player");
		controlsCamera = GameObject.Find("ControlsCamera").GetComponent<Camera> ();
	}

	void OnTriggerEnter(Collider coll)
	{
		if (coll.tag == "Player")
		{

			LevelManager.levelManager.gamePanelAnimator.SetTrigger("TurnRightTutorial");
			LevelManager.levelManager.tutorialHand.SetActive(true);
			LevelManager.levelManager.tutorialSwipeTrail.SetActive(true);
			LevelManager.levelManager.tutorialText.text = "Swipe right to change side";
			LevelManager.levelManager.tutorialTextShade.text = "Swipe right to change side";
			LevelManager.tutorialOpened = true;
			// Sets only the shared target; this class never moves Time.timeScale toward it.
			LevelManager.timescale = 0;

			canSwipeRight = true;
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			isSwipe = true;
			// Unscaled time keeps the gesture clock running while the game is paused.
			fingerStartTime = Time.unscaledTime;
			fingerStartPos = controlsCamera.ScreenToWorldPoint(Input.mousePosition);
		}

		if (Input.GetMouseButton(0) && isSwipe && canSwipeRight)
		{
			float gestureTime = Time.unscaledTime - fingerStartTime;
			float gestureDist = (controlsCamera.ScreenToWorldPoint(Input.mousePosition) - fingerStartPos).magnitude;
			
			if (gestureTime < maxSwipeTime && gestureDist > minSwipeDist && LevelManager.gameStarted && !player.GetComponent<PlayerControlls>().dead)
			{
				Vector2 direction = (controlsCamera.ScreenToWorldPoint(Input.mousePosition) - fingerStartPos);
				
				Vector2 swipeType = Vector2.zero;
                
                // Dominant axis picks the swipe type. (0.9, -0.2) gives (1, 0), a right swipe.
                // Left and vertical drags fall through without effect.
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
                    if (swipeType.x > 0.0f)
                    {
						// MOVE RIGHT
						if (player.GetComponent<PlayerControlls>().currentLane < 1)
						{
							player.GetComponent<PlayerControlls>().currentLane++;
						}

						if (player.GetComponent<PlayerControlls>().grounded)
						{
							player.GetComponent<PlayerControlls>().anim.SetTrigger("ChangeLaneRight");
						}

						isSwipe = false;
						canSwipeRight = false;
						// Resumes at once rather than easing, so play continues in the same frame
						// as the swipe.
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

			// Turns the lane into an x target. -1 gives -lanesDistance, 0 gives 0, and any higher
			// lane gives +lanesDistance.
			if (player.GetComponent<PlayerControlls>().currentLane <= -1)
			{
				player.GetComponent<PlayerControlls>().xPosition = -player.GetComponent<PlayerControlls>().lanesDistance;
			}
			else if (player.GetComponent<PlayerControlls>().currentLane == 0)
			{
				player.GetComponent<PlayerControlls>().xPosition = 0;
			}
			else
			{
				player.GetComponent<PlayerControlls>().xPosition = player.GetComponent<PlayerControlls>().lanesDistance;
			}
		}
	}
}
