/*
 * Plays the example scenes through Engine and checks the game's scripts: starting the run,
 * speeding up, jumps, slides, lane swipes, each tutorial trigger, the coin, the splash's phone
 * check and sounds, and the menus. Engine, Time, Screen, PlayerPrefs and LevelManager keep static
 * state, so the tests run one at a time, and each gets a fresh prefs file and the default frame
 * length. Begin and Reach launch a track scene and start the run; Splash sets the screen and frame
 * rate before launching.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each job of ../shared/JOBS.md played in the example's scenes, then the rules that they rest on.
/// </summary>
public class JobTests : IDisposable {

	public JobTests ()
	{
		// GetTempFileName creates the file; deleting it leaves PlayerPrefs with no file, so it
		// starts empty.
		PlayerPrefs.path = Path.GetTempFileName ();
		File.Delete (PlayerPrefs.path);
		// The splash tests change the frame length, so each test starts again from 60 fps.
		Engine.frameLength = 1.0f / 60.0f;
	}

	public void Dispose ()
	{
		File.Delete (PlayerPrefs.path);
	}

	private static LevelManager Level { get { return LevelManager.levelManager; } }

	private static Rigidbody Body { get { return Level.player.GetComponent<Rigidbody> (); } }

	private static Animator Anim { get { return Level.player.GetComponent<Animator> (); } }

	private static PlayerControlls Begin (Action scene)
	{
		Engine.Launch ("level", scene);
		// Space, then a tap, starts the run; SpaceThenATapStartsTheRun shows that a tap alone does
		// not.
		Engine.PressSpace ();
		Engine.Tap ();
		return Level.player.GetComponent<PlayerControlls> ();
	}

	/// <summary>
	/// The running tutorial level with the player put 2 units before the trigger at z, 2 s later.
	/// </summary>
	private static PlayerControlls Reach (float z)
	{
		PlayerControlls player = Begin (Scenes.Level);
		// At y -0.1 the player rests on the ground; the gap between its collider's front and the
		// trigger's near face is 1 unit, about 0.2 s at the starting speed of 5.
		player.transform.position = new Vector3 (0.0f, -0.1f, z - 2.0f);
		Engine.Wait (2.0f);
		return player;
	}

	private static void Splash (int width, int height, float fps)
	{
		// Screen and frame length are set before Launch, so the scene starts with them.
		Screen.SetResolution (width, height, true);
		Engine.frameLength = 1.0f / fps;
		Engine.Launch ("splash", Scenes.Splash);
	}

	[Fact]
	public void SpaceThenATapStartsTheRun ()
	{
		Engine.Launch ("level", Scenes.Level);
		// Without the space key first, the tap leaves the run unstarted.
		Engine.Tap ();
		Assert.False (LevelManager.gameStarted);
		Engine.PressSpace ();
		Engine.Tap ();
		Assert.True (LevelManager.gameStarted);
		Assert.False (Level.tapToStartImage.activeSelf);
		Assert.True (SoundManager.runningSound.isPlaying);
		Assert.True (Anim.parameters.ContainsKey ("Start"));
	}

	[Fact]
	public void TheRunGoesForwardAndSpeedsUpOnceInEachUpdateSpeedTime ()
	{
		PlayerControlls player = Begin (Scenes.Run);
		Engine.Wait (11.0f);
		// Compared to 4 decimals: one speed-up in the first 11 s gives 1.1, a second by 21 s gives
		// 1.21.
		Assert.Equal (1.1f, LevelManager.gameSpeed, 4);
		Engine.Wait (10.0f);
		Assert.Equal (1.21f, LevelManager.gameSpeed, 4);
		// Forward velocity is 5 units a second times the game speed, here 6.05.
		Assert.Equal (5.0f * 1.21f, Body.velocity.z, 4);
		Assert.True (player.transform.position.z > 100.0f);
		Assert.True (player.grounded);
		Assert.True (player.shadowObject.activeSelf);
		// The next step, 1.331, would pass the new cap of 1.2, so the speed stays at 1.21.
		player.maxSpeed = 1.2f;
		Engine.Wait (10.0f);
		Assert.Equal (1.21f, LevelManager.gameSpeed, 4);
	}

	[Fact]
	public void VerticalSpeedIsCappedAndAFallBelowMinusTenIsCaught ()
	{
		PlayerControlls player = Begin (Scenes.Run);
		Body.velocity = new Vector3 (0.0f, 30.0f, 5.0f);
		Engine.Frame ();
		// A rise of 30 is cut to 24 within one frame.
		Assert.Equal (24.0f, Body.velocity.y);
		Body.velocity = new Vector3 (0.0f, 40.0f, 5.0f);
		Engine.Frame ();
		// A rise of 40 ends at 0 instead of at the cap.
		Assert.Equal (0.0f, Body.velocity.y);
		player.transform.position = new Vector3 (0.0f, -10.5f, 0.0f);
		Engine.Wait (0.05f);
		// From y -10.5, below -10, the player ends between -7 and -6.8 within 0.05 s.
		Assert.InRange (player.transform.position.y, -7.0f, -6.8f);
	}

	[Fact]
	public void ASwipeChangesTheLaneAndTheEdgeKeepsIt ()
	{
		PlayerControlls player = Begin (Scenes.Run);
		Engine.Swipe (200.0f, 0.0f);
		Assert.Equal (1, player.currentLane);
		// lastLane keeps the old lane until the move ends; it reads 1 after the 2 s wait.
		Assert.Equal (0, player.lastLane);
		Assert.True (player.changeLaneSound.isPlaying);
		Engine.Swipe (200.0f, 0.0f);
		// Lane 1 is the right edge, so a second right swipe keeps it.
		Assert.Equal (1, player.currentLane);
		Engine.Wait (2.0f);
		Assert.Equal (1, player.lastLane);
		// Each lane is 3 units wide: lane 1 ends at x 3 and lane -1 at x -3.
		Assert.Equal (3.0f, player.transform.position.x, 2);
		Engine.Swipe (-200.0f, 0.0f);
		Engine.Swipe (-200.0f, 0.0f);
		Engine.Swipe (-200.0f, 0.0f);
		Assert.Equal (-1, player.currentLane);
		Engine.Wait (2.0f);
		Assert.Equal (-3.0f, player.transform.position.x, 2);
	}

	[Fact]
	public void ASwipeShorterThanTheDistanceDoesNothing ()
	{
		PlayerControlls player = Begin (Scenes.Run);
		// A 20 pixel swipe is too short to change the lane.
		Engine.Swipe (20.0f, 0.0f);
		Assert.Equal (0, player.currentLane);
		player = Reach (10.0f);
		// In the left tutorial a 50 pixel swipe is also too short, and the hint stays up.
		Engine.Swipe (-50.0f, 0.0f);
		Assert.Equal (0, player.currentLane);
		Assert.Equal ("Swipe left to change side", Level.tutorialText.text);
	}

	[Fact]
	public void ASwipeUpJumpsOnlyFromTheGround ()
	{
		PlayerControlls player = Begin (Scenes.Run);
		// Half a second lets the player settle on the ground first.
		Engine.Wait (0.5f);
		Engine.Swipe (0.0f, 200.0f);
		// A range rather than one value, because gravity already acts during the swipe's frames.
		Assert.InRange (Body.velocity.y, 20.0f, 24.0f);
		Assert.True (Anim.parameters.ContainsKey ("Jump"));
		Assert.True (player.jumpSound.isPlaying);
		Assert.False (SoundManager.runningSound.isPlaying);
		Engine.Wait (0.3f);
		float speed = Body.velocity.y;
		Engine.Swipe (0.0f, 200.0f);
		// A second up swipe in the air gives no new lift.
		Assert.True (Body.velocity.y < speed);
		Engine.Wait (1.0f);
		Assert.True (player.grounded);
		Assert.True (SoundManager.runningSound.isPlaying);
	}

	[Fact]
	public void ASwipeDownSlidesForPointSevenSecondsAndInTheAirPushesDown ()
	{
		PlayerControlls player = Begin (Scenes.Run);
		Engine.Swipe (0.0f, -200.0f);
		Assert.True (player.slidingCollider.activeSelf);
		Assert.False (player.playerCollider.activeSelf);
		Assert.True (Anim.parameters.ContainsKey ("Slide"));
		Assert.True (player.slideSound.isPlaying);
		// The slide still holds after 0.6 s plus the swipe's three frames and ends within the next
		// 0.1 s.
		Engine.Wait (0.6f);
		Assert.False (player.playerCollider.activeSelf);
		Engine.Wait (0.1f);
		Assert.True (player.playerCollider.activeSelf);
		Assert.False (player.slidingCollider.activeSelf);
		Engine.Swipe (0.0f, 200.0f);
		Engine.Wait (0.1f);
		Engine.Swipe (0.0f, -200.0f);
		// A down swipe in the air sets the vertical speed to -24 × 1.45 = -34.8.
		Assert.Equal (-24.0f * 1.45f, Body.velocity.y);
	}

	[Fact]
	public void TheTurnLeftTutorialStopsTimeUntilALeftSwipe ()
	{
		PlayerControlls player = Reach (10.0f);
		Assert.Equal ("Swipe left to change side", Level.tutorialText.text);
		Assert.Equal (0.0f, Time.timeScale);
		Assert.True (Level.tutorialHand.activeSelf && Level.tutorialSwipeTrail.activeSelf);
		// A swipe the wrong way changes nothing and time stays stopped.
		Engine.Swipe (200.0f, 0.0f);
		Assert.Equal (0, player.currentLane);
		Assert.Equal (0.0f, Time.timeScale);
		// The same swipe spread over 4 s, 240 frames at 60 fps, does not count.
		Engine.Swipe (-200.0f, 0.0f, 4.0f);
		Assert.Equal (0, player.currentLane);
		Engine.Swipe (-200.0f, 0.0f);
		Assert.Equal (-1, player.currentLane);
		Assert.Equal (1.0f, Time.timeScale);
		Assert.Equal ("", Level.tutorialText.text);
		Assert.False (Level.tutorialHand.activeSelf || Level.tutorialSwipeTrail.activeSelf);
	}

	[Fact]
	public void TheTurnRightTutorialStopsTimeUntilARightSwipe ()
	{
		PlayerControlls player = Reach (20.0f);
		// This tutorial writes its hint into the shade text.
		Assert.Equal ("Swipe right to change side", Level.tutorialTextShade.text);
		Assert.Equal (0.0f, Time.timeScale);
		Engine.Swipe (200.0f, 0.0f, 4.0f);
		Assert.Equal (0, player.currentLane);
		Engine.Swipe (200.0f, 0.0f);
		Assert.Equal (1, player.currentLane);
		Assert.Equal (1.0f, Time.timeScale);
		Assert.Equal ("", Level.tutorialTextShade.text);
	}

	[Fact]
	public void TheJumpTutorialJumpsOnAnUpSwipeOnce ()
	{
		PlayerControlls player = Reach (30.0f);
		Assert.Equal ("Swipe up to jump", Level.tutorialText.text);
		Assert.Equal (0.0f, Time.timeScale);
		// A slow upward swipe does not pass the jump tutorial.
		Engine.Swipe (0.0f, 200.0f, 4.0f);
		Assert.Equal ("Swipe up to jump", Level.tutorialText.text);
		Engine.Swipe (0.0f, 200.0f);
		Assert.InRange (Body.velocity.y, 20.0f, 24.0f);
		Assert.True (player.jumpSound.isPlaying);
		Assert.Equal (1.0f, Time.timeScale);
		Assert.Equal ("", Level.tutorialText.text);
		Engine.Wait (1.0f);
		// Back 2 units before the trigger, the hint stays empty: the trigger fires only once.
		player.transform.position = new Vector3 (0.0f, -0.1f, 28.0f);
		Engine.Wait (2.0f);
		Assert.Equal ("", Level.tutorialText.text);
	}

	[Fact]
	public void TheSlideTutorialSlidesOnADownSwipeOnce ()
	{
		PlayerControlls player = Reach (40.0f);
		Assert.Equal ("Swipe down to slide", Level.tutorialText.text);
		Engine.Swipe (0.0f, -200.0f, 4.0f);
		Assert.Equal ("Swipe down to slide", Level.tutorialText.text);
		Engine.Swipe (0.0f, -200.0f);
		Assert.True (player.slidingCollider.activeSelf);
		Assert.False (player.playerCollider.activeSelf);
		Assert.True (player.slideSound.isPlaying);
		Assert.Equal (1.0f, Time.timeScale);
		Assert.Equal ("", Level.tutorialText.text);
		Engine.Wait (0.7f);
		Assert.True (player.playerCollider.activeSelf);
		// As with the jump, a second pass shows no slide hint.
		player.transform.position = new Vector3 (0.0f, -0.1f, 38.0f);
		Engine.Wait (2.0f);
		Assert.Equal ("", Level.tutorialText.text);
	}

	[Fact]
	public void ThePowerUpsTutorialPausesUntilATapAndShowsAgainOnReentry ()
	{
		PlayerControlls player = Reach (50.0f);
		Assert.True (Level.tutorialPowerUps.activeSelf);
		Assert.Equal ("PowerUpsTutorial", Level.gamePanelAnimator.state);
		Assert.Equal (0.0f, Time.timeScale);
		// Both Unity's time scale and LevelManager's copy are 0 while the panel shows.
		Assert.Equal (0.0f, LevelManager.timescale);
		Engine.Tap ();
		Assert.False (Level.tutorialPowerUps.activeSelf);
		Assert.Equal (1.0f, Time.timeScale);
		Engine.Wait (0.5f);
		// Unlike the jump and slide triggers, this one shows its panel again on a second pass.
		player.transform.position = new Vector3 (0.0f, -0.1f, 48.0f);
		Engine.Wait (1.0f);
		Assert.True (Level.tutorialPowerUps.activeSelf);
	}

	[Fact]
	public void TheEndTutorialHandsThePlayerBackToNormalSwipes ()
	{
		PlayerControlls player = Begin (Scenes.Level);
		Engine.Swipe (200.0f, 0.0f);
		// Before the end trigger the tutorial level ignores an ordinary right swipe.
		Assert.Equal (0, player.currentLane);
		player = Reach (60.0f);
		Assert.True (Level.tutorialPowerUps.activeSelf);
		Engine.Tap ();
		Assert.False (Level.tutorialPowerUps.activeSelf);
		// After the end tutorial the player leaves tutorial mode, and the next swipe changes the
		// lane.
		Assert.False (player.tutorial);
		Engine.Swipe (200.0f, 0.0f);
		Assert.Equal (1, player.currentLane);
	}

	[Fact]
	public void TheCoinTurnsAtItsSpeed ()
	{
		Engine.Launch ("level", Scenes.Level);
		Engine.Wait (1.0f);
		// 90 degrees a second gives about 90 after 1 s; the range allows for frame rounding.
		Assert.InRange (GameObject.Find ("Coin").transform.eulerAngles.y, 88.0f, 92.0f);
	}

	[Fact]
	public void ThePhoneCheckStoresTheSizesAndALaterLaunchReappliesThem ()
	{
		Splash (1080, 1920, 60.0f);
		// The device's own size is stored as soon as the scene starts.
		Assert.Equal (1080, PlayerPrefs.GetInt ("RRWidth"));
		Assert.Equal (1920, PlayerPrefs.GetInt ("RRHeight"));
		Engine.Wait (3.1f);
		// By 3.1 s the check has set 720x1280, stored it, faded in from black and removed its own
		// object.
		Assert.Equal ((720, 1280), (Screen.width, Screen.height));
		Assert.Equal ((720, 1280), (PlayerPrefs.GetInt ("GPWidth"), PlayerPrefs.GetInt ("GPHeight")));
		Assert.Equal ("FromBlack", GameObject.Find ("BlackImage").GetComponent<Animator> ().state);
		Assert.Null (GameObject.Find ("PhoneSpecificationCheck"));
		// The prefs file outlives the launch, so a new launch at 768x1024 applies the stored
		// 720x1280.
		Splash (768, 1024, 60.0f);
		Assert.Equal ((720, 1280), (Screen.width, Screen.height));
	}

	[Theory]
	[InlineData (720, 1280, 30.0f, 480, 800)]
	[InlineData (720, 1280, 60.0f, 0, 0)]
	[InlineData (768, 1024, 30.0f, 480, 640)]
	[InlineData (768, 1024, 60.0f, 768, 1024)]
	public void ThePhoneCheckPicksBySpeedAspectAndWidth (int width, int height, float fps, int storedWidth, int storedHeight)
	{
		// At 30 fps 720x1280 stores 480x800 and 768x1024 stores 480x640; at 60 fps 768x1024 keeps
		// its size and 720x1280 stores nothing, which GetInt reads as 0.
		Splash (width, height, fps);
		Engine.Wait (3.1f);
		Assert.Equal ((storedWidth, storedHeight), (PlayerPrefs.GetInt ("GPWidth"), PlayerPrefs.GetInt ("GPHeight")));
		// Where nothing is stored, the screen keeps its launch width.
		Assert.Equal (storedWidth == 0 ? width : storedWidth, Screen.width);
	}

	[Fact]
	public void TheLabelShowsTheScreenAfterFourSeconds ()
	{
		Splash (1080, 1920, 60.0f);
		// At 3.9 s the label is still empty; by 4.1 s it shows the screen set by the check.
		Engine.Wait (3.9f);
		UnityEngine.UI.Text label = GameObject.Find ("ResolutionLabel").GetComponent<UnityEngine.UI.Text> ();
		Assert.Equal ("", label.text);
		Engine.Wait (0.2f);
		Assert.Equal ("720 x 1280", label.text);
	}

	[Fact]
	public void TheSplashPlaysItsSoundsAndLoadsTheMainMenu ()
	{
		Splash (1080, 1920, 60.0f);
		// Playing lists sounds in creation order, so this checks that both are on, not the order
		// they started in.
		Assert.EndsWith ("sounds LogoSound,ChasingSound", Scenes.PlaySplash ());
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.NotNull (GameObject.Find ("MainPanel"));
		Assert.Null (GameObject.Find ("Splash"));
	}

	[Fact]
	public void AMenuButtonOpensItsTargetAndClosesItsOwnMenu ()
	{
		Engine.Launch ("menu", Scenes.Menu);
		// No frame is needed: Load has already woken the scripts, and MainPanel's button opens
		// OptionsPanel.
		Engine.All<ButtonScript> ()[0].ButtonPressed ();
		Assert.NotNull (GameObject.Find ("OptionsPanel"));
		// GameObject.Find skips inactive objects, so null means the panel was hidden.
		Assert.Null (GameObject.Find ("MainPanel"));
	}

	[Fact]
	public void MenuManagerMeOpensTheCurrentMenuAndSwitches ()
	{
		Engine.Launch ("menu", Scenes.Menu);
		Engine.Frame ();
		MenuManager_me menus = Engine.All<MenuManager_me> ()[0];
		Assert.True (menus.Menu1.IsOpen && menus.Menu1.gameObject.activeSelf);
		menus.ShowMenu (menus.Menu2);
		Assert.False (menus.Menu1.IsOpen || menus.Menu1.gameObject.activeSelf);
		Assert.True (menus.Menu2.IsOpen && menus.Menu2.gameObject.activeSelf);
	}

	[Fact]
	public void ThePlayButtonLogs ()
	{
		Engine.Launch ("menu", Scenes.Menu);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		// The stub's Debug.Log writes to the console, so redirecting Console.Out captures it.
		Console.SetOut (log);
		Engine.All<PlayButtonTest> ()[0].PlayPressed ();
		// The console is restored before the assertion, so a failure still prints normally.
		Console.SetOut (console);
		Assert.Equal ("Play button pressed!" + Environment.NewLine, log.ToString ());
	}
}
