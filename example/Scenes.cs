/*
 * Builds each example scene in code as an Action that Engine runs on load: two track scenes (Level
 * with the tutorial triggers, Run without), the splash and the main menu. Child, Hidden, Box and
 * Trigger create parented objects, inactive objects, box colliders and trigger boxes. PlaySplash
 * plays the splash's timed events by hand, and Playing lists the sounds that are on for printouts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the game's scenes built in code, with the objects and components that they hold.
/// </summary>
public static class Scenes {

	/// <summary>
	/// The tutorial level: its triggers stand along the track at z 10, 20 ... 60, the coin at 70.
	/// </summary>
	public static void Level ()
	{
		Track (true);
	}

	public static void Run ()
	{
		Track (false);
	}

	private static void Track (bool tutorial)
	{
		// The track always runs at 720x1280, whatever an earlier splash set, so touches start from
		// the centre 360, 640.
		Screen.SetResolution (720, 1280, true);
		// Gravity of -60 replaces the stub's -9.81 default, and the jump checks in the tests rest
		// on it.
		Physics.gravity = new Vector3 (0.0f, -60.0f, 0.0f);
		// This camera is untagged, so Camera.main finds no camera in the track scenes.
		new GameObject ("ControlsCamera").AddComponent<Camera> ();

		GameObject player = new GameObject ("Player");
		// The standing collider's bottom is at -0.1 + 1.1 - 1.0 = 0.0, exactly the ground's top,
		// which Overlap's strict test does not yet count as touching.
		player.transform.position = new Vector3 (0.0f, -0.1f, 0.0f);
		player.AddComponent<Rigidbody> ();
		player.AddComponent<Animator> ();
		PlayerControlls controls = player.AddComponent<PlayerControlls> ();
		// The standing box spans y 0 to 2 and the sliding box y 0 to 1; Box stores them as
		// offsets, so both follow the player.
		controls.playerCollider = Box ("StandingCollider", player, new Vector3 (0.0f, 1.1f, 0.0f), new Vector3 (1.0f, 2.0f, 1.0f), false);
		controls.slidingCollider = Box ("SlidingCollider", player, new Vector3 (0.0f, 0.6f, 0.0f), new Vector3 (1.0f, 1.0f, 1.0f), false);
		// A trigger's OnTriggerEnter gets one of these colliders, so this tag is what it reads
		// there.
		controls.playerCollider.tag = controls.slidingCollider.tag = "Player";
		controls.groundCheckObject = Child ("GroundCheck", player);
		controls.shadowObject = Child ("Shadow", player);
		controls.jumpSound = Child ("JumpSound", player).AddComponent<AudioSource> ();
		controls.highJumpSound = Child ("HighJumpSound", player).AddComponent<AudioSource> ();
		controls.slideSound = Child ("SlideSound", player).AddComponent<AudioSource> ();
		controls.changeLaneSound = Child ("ChangeLaneSound", player).AddComponent<AudioSource> ();
		// The run test checks these: game speed 1.1 after 10 s, 1.21 (1.1 × 1.1) after 20 s,
		// capped at 2.0.
		controls.updateSpeedTime = 10;
		controls.speedUpdateSpeed = 1.1f;
		controls.maxSpeed = 2.0f;

		// Every field is set here before any Awake, since Engine.Load runs the builder first and
		// wakes the scripts after it.
		LevelManager level = new GameObject ("LevelManager").AddComponent<LevelManager> ();
		level.tutorial = tutorial;
		level.player = player;
		level.gamePanelAnimator = new GameObject ("GamePanel").AddComponent<Animator> ();
		level.tutorialText = new GameObject ("TutorialText").AddComponent<Text> ();
		level.tutorialTextShade = new GameObject ("TutorialTextShade").AddComponent<Text> ();
		// Hidden at start; the tests expect the tutorials to show them.
		level.tutorialHand = Hidden ("TutorialHand");
		level.tutorialSwipeTrail = Hidden ("TutorialSwipeTrail");
		level.tutorialPowerUps = Hidden ("PowerUpsPanel");
		level.tapToStartImage = new GameObject ("TapToStart");

		GameObject sounds = new GameObject ("RunningSound");
		// AudioSource and SoundManager share one object, so SoundManager's Awake finds this
		// source.
		sounds.AddComponent<AudioSource> ();
		sounds.AddComponent<SoundManager> ();

		// The ground spans x -10 to 10, z 0 to 1000, and its top is at y 0 (centre -1, height 2).
		Box ("Ground", null, new Vector3 (0.0f, -1.0f, 500.0f), new Vector3 (20.0f, 2.0f, 1000.0f), false);
		if (tutorial) {
			// Each trigger is a 20×20×1 box, so the one at z 10 spans z 9.5 to 10.5.
			Trigger<TurnLeftTutorial> (10.0f);
			Trigger<TurnRightTutorial> (20.0f);
			Trigger<JumpTutorial> (30.0f);
			Trigger<SlideTutorial> (40.0f);
			Trigger<DoubleCoinsTutorial> (50.0f);
			Trigger<EndTutorial> (60.0f);
		}
		GameObject coin = new GameObject ("Coin");
		coin.transform.position = new Vector3 (0.0f, 1.0f, 70.0f);
		// At 90 degrees per second the coin reads about 90 after one second, as
		// TheCoinTurnsAtItsSpeed checks.
		coin.AddComponent<RotationScript> ().speed = 90.0f;
	}

	public static void Splash ()
	{
		// Launch registers only "splash", so the menu is registered under "MainMenu" for the
		// splash's later load.
		Engine.scenes["MainMenu"] = Menu;
		GameObject camera = new GameObject ("MainCamera");
		// The tag makes Camera.main return this camera in the splash.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		new GameObject ("PhoneSpecificationCheck").AddComponent<PhoneSpecificationCheck> ().blackImage = new GameObject ("BlackImage").AddComponent<Animator> ();
		GameObject label = new GameObject ("ResolutionLabel");
		label.AddComponent<Text> ();
		// The label's Text starts empty; the tests expect "720 x 1280" in it after four seconds.
		label.AddComponent<S> ();
		GameObject splash = new GameObject ("Splash");
		SplashSounds sounds = splash.AddComponent<SplashSounds> ();
		sounds.logoSound = new GameObject ("LogoSound").AddComponent<AudioSource> ();
		sounds.chasingSound = new GameObject ("ChasingSound").AddComponent<AudioSource> ();
		// SplashController gets the same logo AudioSource that SplashSounds plays.
		splash.AddComponent<SplashController> ().logoSound = sounds.logoSound;
	}

	/// <summary>
	/// The splash's animation: its events play the logo and chasing sounds, and 5 s in load the
	/// main menu. Returns the label's text and the sounds played before the scene goes.
	/// </summary>
	public static string PlaySplash ()
	{
		SplashSounds sounds = GameObject.Find ("Splash").GetComponent<SplashSounds> ();
		// The logo sound plays at 0 s and the chasing sound at 1 s; four more seconds bring the
		// timeline to 5 s.
		sounds.PlayLogoSound ();
		Engine.Wait (1.0f);
		sounds.PlayChasingSound ();
		Engine.Wait (4.0f);
		// Read before the load, because the label and sounds leave with the splash scene.
		string seen = "label \"" + GameObject.Find ("ResolutionLabel").GetComponent<Text> ().text + "\", sounds " + Playing ();
		GameObject.Find ("Splash").GetComponent<SplashController> ().LoadMainMenuLevel ();
		// Engine carries out a pending level load at the end of this frame; the tests then find
		// "MainMenu" loaded.
		Engine.Frame ();
		return seen;
	}

	public static void Menu ()
	{
		MenuManager manager = new GameObject ("MenuManager").AddComponent<MenuManager> ();
		GameObject[] panels = { Hidden ("MainPanel"), Hidden ("OptionsPanel"), Hidden ("CreditsPanel") };
		// All three panels start hidden and only MainPanel is shown, so exactly one is open at
		// start.
		panels[0].SetActive (true);
		for (int i = 0; i < panels.Length; i++) {
			panels[i].AddComponent<Menu> ();
			// As a child of its panel, the button is live, and found by Engine.All, only while
			// that panel is open.
			ButtonScript button = Child ("Button", panels[i]).AddComponent<ButtonScript> ();
			button.menuManager = manager;
			// The buttons form a ring: Main opens Options, Options opens Credits, and Credits (i =
			// 2, (2 + 1) % 3 = 0) opens Main.
			button.menu = panels[(i + 1) % panels.Length];
		}
		MenuManager_me menus = new GameObject ("MenuManager_me").AddComponent<MenuManager_me> ();
		menus.Menu1 = Hidden ("Menu1").AddComponent<Menu_me> ();
		menus.Menu2 = Hidden ("Menu2").AddComponent<Menu_me> ();
		menus.Menu3 = Hidden ("Menu3").AddComponent<Menu_me> ();
		// All three menus start hidden; the tests expect Menu1 open after the first frame.
		menus.CurrentMenu = menus.Menu1;
		new GameObject ("PlayButton").AddComponent<PlayButtonTest> ();
	}

	public static string Playing ()
	{
		// Names of the live objects whose AudioSource is playing, in creation order and
		// comma-separated; empty when none is playing.
		return string.Join (",", Engine.All<AudioSource> ().FindAll (a => a.isPlaying).ConvertAll (a => a.gameObject.name));
	}

	private static GameObject Child (string name, GameObject parent)
	{
		GameObject child = new GameObject (name);
		// With a null parent the object stays at the root.
		child.transform.parent = parent == null ? null : parent.transform;
		return child;
	}

	private static GameObject Hidden (string name)
	{
		GameObject hidden = new GameObject (name);
		hidden.SetActive (false);
		return hidden;
	}

	private static void Trigger<T> (float z) where T : MonoBehaviour, new ()
	{
		// The box is named after its type, e.g. "JumpTutorial", and stands centred at y 0.
		Box (typeof (T).Name, null, new Vector3 (0.0f, 0.0f, z), new Vector3 (20.0f, 20.0f, 1.0f), true).AddComponent<T> ();
	}

	private static GameObject Box (string name, GameObject parent, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject box = Child (name, parent);
		// The position is given relative to the parent; Transform stores it as an offset, so the
		// box moves with the parent.
		box.transform.position = parent == null ? position : parent.transform.position + position;
		BoxCollider collider = box.AddComponent<BoxCollider> ();
		collider.size = size;
		collider.isTrigger = trigger;
		return box;
	}
}
