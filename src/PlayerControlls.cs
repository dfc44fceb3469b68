/*
 * Drives the runner. It reads swipes through the ControlsCamera to move among lanes -1 to 1, jump
 * or slide; eases the player toward its lane's x; pushes it forward at moveSpeed times
 * LevelManager.gameSpeed; and raises gameSpeed on a timer. FixedUpdate handles forward velocity,
 * the ground check and animator parameters. Update handles input, starting the run, the slide
 * timeout and vertical speed limits. While the tutorial flag (copied from LevelManager in Start)
 * is set, swipes are ignored here; the tutorial triggers then write xPosition, slideStartTime and
 * the colliders directly.
 */
using UnityEngine;

public class PlayerControlls : MonoBehaviour {

	private float fingerStartTime;
	private Vector3 fingerStartPos = Vector3.zero;
	public float lanesDistance = 3.0f;

	private bool isSwipe = false;
	/// <summary>
	/// A swipe needs at least 0.2 world units of movement through the ControlsCamera within 0.7 s
	/// of the press.
	/// </summary>
	private float minSwipeDist = 0.2f;
	private float maxSwipeTime = 0.7f;

	/// <summary>
	/// Lane index from -1 to 1. Swipes keep it within that range, and xPosition is derived from it.
	/// </summary>
	public int currentLane = 0;
	public int lastLane = 0;
	/// <summary>
	/// Holds the timeSinceLevelLoad of the last lane change. Once 0.17 s have passed, lastLane
	/// catches up and this is set to 200000 so the check stays false until the next change.
	/// </summary>
	public float lastLaneCounter = 10000.0f;
	public float smooth=5.0f;

	public float xPosition;
	private bool pressed = false;

	private Camera controlsCamera;

	public bool grounded = true;
	public GameObject groundCheckObject;
	public float overLapRadius = 0.05f;

	public float jumpStrength = 24.0f;
	public float changeLaneHopStrength = 4.0f;
	public float moveSpeed = 5.0f;

	/// <summary>
	/// Holds the Time.time at which the current slide started. 0.7 s later Update ends the slide
	/// and moves this 2000 s ahead so the end step runs only once.
	/// </summary>
	public float slideStartTime = -0.8f;
	public bool dead=false;

	public int updateSpeedTime;
	public bool speedUpdated = false;
	public float speedUpdateSpeed;
	public float maxSpeed;
	private bool canSlide = true;

	public Animator anim;

	public GameObject playerCollider;
	public GameObject slidingCollider;
	public GameObject shadowObject;
	public bool tutorial;

	public GameObject puffObject;

	public AudioSource jumpSound;
	public AudioSource highJumpSound;
	public AudioSource slideSound;
	public AudioSource changeLaneSound;

	public void PlayRunningSound()
	{
		if (LevelManager.sound) 
		{
			SoundManager.runningSound.Play();
		}
	}
	public void StopRunningSound()
	{
		SoundManager.runningSound.Stop();
	}

	/// <summary>
	/// Jump sounds also stop the running loop and any slide sound. FixedUpdate restarts running
	/// when the player lands.
	/// </summary>
	public void PlayJumpSound()
	{
		if (LevelManager.sound) 
		{
			jumpSound.Play();
		}
		SoundManager.runningSound.Stop();
		slideSound.Stop();
	}
	public void PlayHighJumpSound()
	{
		if (LevelManager.sound) 
		{
			highJumpSound.Play();
		}
		SoundManager.runningSound.Stop();
		slideSound.Stop();
	}

	public void PlayChangeLaneSound()
	{
		if (LevelManager.sound) 
		{
			changeLaneSound.Play();
		}
	}
	public void StopJumpSound()
	{
		jumpSound.Stop();
		highJumpSound.Stop();
	}

	public void PlaySlideSound()
	{
		if (!slideSound.isPlaying && LevelManager.sound) 
		{
			slideSound.Play();
		}
		SoundManager.runningSound.Stop();
		StopJumpSound();
	}
	public void StopSlideSound()
	{
		slideSound.Stop();
	}

	void Start () {
		dead = false;
		anim = GetComponent<Animator> ();
		currentLane = 0;
		lastLane = 0;
		lastLaneCounter = 10000.0f;
		controlsCamera = GameObject.Find ("ControlsCamera").GetComponent<Camera> ();
		xPosition = 0;
		speedUpdated = false;
		canSlide = true;

		playerCollider.SetActive (true);
		slidingCollider.SetActive (false);

		if (LevelManager.levelManager.tutorial) 
		{
			tutorial = true;
		} else 
		{
			tutorial = false;
		}
	}

	private void MovePlayer () 
	{
		// Sets the target x from the lane, then lerps by smooth*deltaTime. With smooth 5 at 60
		// fps, the player covers about 8% of the remaining gap each frame.
		if (currentLane <= -1) 
		{
			xPosition = -lanesDistance;
		} else if (currentLane == 0) 
		{
			xPosition = 0.0f;
		} else 
		{
			xPosition = lanesDistance;
		}

		Vector3 position = transform.position;
		position.x = Mathf.Lerp (transform.position.x, xPosition, smooth*Time.deltaTime);
		transform.position = position;

		if (currentLane == -1) 
		{
			if (transform.position.x < -8.2f) 
			{
				transform.position = new Vector3(-8.3f, transform.position.y, transform.position.z);
			}
		} else if (currentLane == 1) 
		{
			if (transform.position.x > 8.2f) 
			{
				transform.position = new Vector3(8.3f, transform.position.y, transform.position.z);
			}
		}

		// Snapping to x=0 within 0.1 of the centre makes the lerp toward the middle lane finish
		// instead of only approaching it.
		if (Vector3.Distance (transform.position, new Vector3 (0.0f, transform.position.y, transform.position.z)) < 0.1f) 
		{
			transform.position = new Vector3 (0.0f, transform.position.y, transform.position.z);
		}
	}

	private void ChangeLastLane () 
	{
		lastLane = currentLane;
	}

	private void FixedUpdate () 
	{
		if (LevelManager.gameStarted&&!dead) 
		{
			this.GetComponent<Rigidbody> ().velocity = new Vector3 (this.GetComponent<Rigidbody> ().velocity.x, this.GetComponent<Rigidbody> ().velocity.y, moveSpeed * LevelManager.gameSpeed);
		}

		if (LevelManager.gameStarted) 
		{
			// Any collider within overLapRadius of groundCheckObject counts as ground. Going from
			// airborne to grounded restarts the running sound.
			if (Physics.OverlapSphere (groundCheckObject.transform.position, overLapRadius).Length > 0) 
			{
				if (!grounded) 
				{
					PlayRunningSound();
				}
				grounded = true;
				shadowObject.SetActive (true);
			} else {
				grounded = false;
				shadowObject.SetActive (false);
			}
		}

		if (transform.position.y < -10.0f) 
		{
			transform.position = new Vector3 (transform.position.x, -6.8f, transform.position.z);
		}

		anim.SetBool ("Grounded", grounded);
		anim.SetFloat ("vSpeed", GetComponent<Rigidbody> ().velocity.y);
	}

	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			isSwipe = true;
			// Gesture timing here uses scaled Time.time, unlike the tutorials, which use unscaled
			// time.
			fingerStartTime = Time.time;
			fingerStartPos = controlsCamera.ScreenToWorldPoint(Input.mousePosition);
		}

		// The gesture so far is tested on every frame the button is held. isSwipe is cleared after
		// a lane change, a grounded jump or a slide, so each press gives at most one of these.
		if (Input.GetMouseButton (0)&&isSwipe&&tutorial==false&&LevelManager.gamePaused==false) 
		{
			
			float gestureTime = Time.time - fingerStartTime;
			float gestureDist = (controlsCamera.ScreenToWorldPoint(Input.mousePosition) - fingerStartPos).magnitude;
			if (gestureTime < maxSwipeTime && gestureDist > minSwipeDist && LevelManager.gameStarted && !dead)
			{
				Vector2 direction = controlsCamera.ScreenToWorldPoint (Input.mousePosition) - fingerStartPos;
				Vector2 swipeType = Vector2.zero;

				// The larger axis decides, and a tie counts as vertical. For example, (0.3, 0.3)
				// is an upward swipe.
				if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)) 
				{
					swipeType = Vector2.right * Mathf.Sign(direction.x);
				}
				else 
				{
					swipeType = Vector2.up * Mathf.Sign(direction.y);
				}

				if(swipeType.x != 0.0f) 
				{
					if (swipeType.x > 0) 
					{
						// The change-lane sound plays and the timer restarts even when the player
						// is already in the edge lane and the lane does not change.
						lastLane = currentLane;
						if (currentLane < 1) 
						{
							currentLane++;
						}
						PlayChangeLaneSound();
						lastLaneCounter = Time.timeSinceLevelLoad;
						isSwipe = false;
					} else 
					{
						lastLane = currentLane;
						if (currentLane > -1) 
						{
							currentLane--;
						}
						PlayChangeLaneSound();
						lastLaneCounter = Time.timeSinceLevelLoad;
						isSwipe = false;

					}
				} 


				if(swipeType.y != 0.0f) 
				{
					if (swipeType.y > 0)
					{
						if (grounded)
						{
							// Adds jumpStrength minus the current vertical speed, which sets the
							// vertical velocity to exactly jumpStrength. With the default, -5
							// becomes 24.
							GetComponent<Rigidbody> ().velocity += new Vector3 (0.0f, -GetComponent<Rigidbody> ().velocity.y + jumpStrength, 0.0f);
							PlayJumpSound();
							anim.SetTrigger ("Jump");
							isSwipe = false;
							canSlide = true;
							playerCollider.SetActive (true);
							slidingCollider.SetActive (false);
							if (anim.GetLayerWeight (1) > 0.9f) 
							{
								anim.SetLayerWeight (1, 0.0f);
							}
						}
					} else 
					{
						{
							if (canSlide) 
							{
								canSlide = false;
								slideStartTime = Time.time;
								playerCollider.SetActive (false);
								slidingCollider.SetActive (true);
								anim.SetBool ("ChangeLaneLeft", false);
								anim.SetBool ("ChangeLaneRight", false);
								anim.SetTrigger ("Slide");
								// Sliding in the air subtracts the current vertical speed plus
								// twice jumpStrength, leaving a vertical velocity of -48 by
								// default. The clamp at the end of Update then limits it to -34.8.
								if (!grounded) 
								{
									GetComponent<Rigidbody> ().velocity -= new Vector3 (0.0f, GetComponent<Rigidbody> ().velocity.y + jumpStrength * 2, 0.0f);
								}
								PlaySlideSound();

								isSwipe = false;
							}
							if (anim.GetLayerWeight (1) > 0.9f) 
							{
								anim.SetLayerWeight (1, 0.0f);
							}
						}
					}
				}
			}
			if (currentLane <= -1) 
			{
				xPosition = -lanesDistance;
			} else if (currentLane == 0) 
			{
				xPosition = 0.0f;
			} else {
				xPosition = lanesDistance;
			}
		}

		MovePlayer ();

		if (Input.GetKeyDown (KeyCode.Space))
		{
			LevelManager.canStartRun = true;
		}
		// The run starts on mouse release, but only after canStartRun is true; pressing Space sets
		// it here.
		if (Input.GetMouseButtonUp (0) && !LevelManager.gameStarted && !dead && LevelManager.canStartRun) 
		{
			LevelManager.gameStarted = true;
			LevelManager.levelManager.tapToStartImage.SetActive (false);
			PlayRunningSound();
			anim.SetTrigger ("Start");
		}

		if (Time.timeSinceLevelLoad > lastLaneCounter + 0.17f) 
		{
			ChangeLastLane ();
			lastLaneCounter = 200000.0f;
		}

		// Ends a slide 0.7 s after slideStartTime. The initial value of -0.8 makes this step run
		// on the first frame, which resets the colliders.
		if (Time.time > slideStartTime + 0.7f) 
		{
			canSlide = true;
			playerCollider.SetActive (true);
			slidingCollider.SetActive (false);
			slideStartTime = Time.time + 2000.0f;

			if (LevelManager.sound && grounded && !SoundManager.runningSound.isPlaying && LevelManager.gameStarted)
			{
				PlayRunningSound();
			}
		}

		if (LevelManager.gameStarted) 
		{
			// Multiplies gameSpeed once during each second in which ceil(timeSinceLevelLoad) is a
			// multiple of updateSpeedTime, and speedUpdated blocks repeats within that second. For
			// example, with updateSpeedTime 10, speed rises in (9, 10], (19, 20] and so on. The
			// maxSpeed check runs before the multiply, so gameSpeed can end slightly above
			// maxSpeed. An updateSpeedTime of zero makes the modulo throw.
			if (LevelManager.gameSpeed <= maxSpeed && Mathf.CeilToInt (Time.timeSinceLevelLoad) % updateSpeedTime == 0 && !speedUpdated) 
			{
				LevelManager.gameSpeed *= speedUpdateSpeed;
				speedUpdated = true;
			} else if (Mathf.CeilToInt (Time.timeSinceLevelLoad) % updateSpeedTime != 0) 
			{
				speedUpdated = false;
			}
		}



		// Upward speed over 1.45*jumpStrength is set to zero, and falling speed is capped at that
		// value. After that, upward speed is capped at jumpStrength. With the defaults, the limits
		// are 34.8 and 24.
		if (GetComponent<Rigidbody> ().velocity.y > jumpStrength * 1.45f) 
		{
			GetComponent<Rigidbody>().velocity = new Vector3 (GetComponent<Rigidbody>().velocity.x, 0.0f, GetComponent<Rigidbody>().velocity.z);
		} else if (GetComponent<Rigidbody>().velocity.y < -jumpStrength * 1.45f) 
		{
			GetComponent<Rigidbody>().velocity = new Vector3 (GetComponent<Rigidbody>().velocity.x, -jumpStrength*1.45f, GetComponent<Rigidbody>().velocity.z);
		}

		if (GetComponent<Rigidbody> ().velocity.y > jumpStrength) 
		{
			GetComponent<Rigidbody>().velocity = new Vector3 (GetComponent<Rigidbody>().velocity.x, jumpStrength, GetComponent<Rigidbody>().velocity.z);
		}
	}
}
