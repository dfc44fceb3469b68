/*
 * Takes a scene name and a list of inputs from the command line, launches that scene in the Engine
 * host and plays the inputs in order, printing state after each. For level and run, each input is
 * a key, touch, swipe or wait, followed by a line with the player's time, lane, position, speed,
 * hint text and playing sounds. Splash sets the screen size and frame rate, plays the splash's
 * timeline and prints the stored screen prefs. Menu presses buttons or switches menus and prints
 * the names of the open ones. A missing argument, unknown word or bad number ends in the usage
 * line and exit code 1, even after some output.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays one scene from typed input: dotnet run --project example -- SCENE INPUT...
/// </summary>
public static class Program {

	private const string Usage = "usage: level|run [space|tap|left|right|up|down|wait SECONDS]... | splash WIDTHxHEIGHT FPS | menu [button|show N|play]...";

	public static int Main (string[] args)
	{
		// Invariant culture makes float.Parse read "0.5" and the printed decimals use a dot
		// whatever the system locale is.
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		try {
			switch (args[0]) {
			case "level":
			case "run":
				Engine.Launch (args[0], args[0] == "level" ? Scenes.Level : Scenes.Run);
				// One frame runs every script's Start before the first input arrives.
				Engine.Frame ();
				for (int i = 1; i < args.Length; i++) {
					// "wait" takes the next argument as its seconds and skips past it, so "tap
					// wait 1.5 up" plays tap, a 1.5 s wait, then up; other words pass 0, which
					// Play ignores.
					Play (args[i], args[i] == "wait" ? float.Parse (args[++i]) : 0.0f);
					Print ();
				}
				return 0;
			case "splash":
				string[] size = args[1].Split ('x');
				// "1080x1920" splits into 1080 and 1920; text without an 'x' makes size[1] throw
				// and gives the usage line.
				Screen.SetResolution (int.Parse (size[0]), int.Parse (size[1]), true);
				// At 30 fps each frame is 1/30 s, and Engine.Wait turns seconds into a rounded
				// count of such frames.
				Engine.frameLength = 1.0f / float.Parse (args[2]);
				Engine.Launch ("splash", Scenes.Splash);
				string seen = Scenes.PlaySplash ();
				Console.WriteLine ("resolution " + Screen.width + "x" + Screen.height + ", GP " + Pref ("GPWidth") + "x" + Pref ("GPHeight") + ", RR " + Pref ("RRWidth") + "x" + Pref ("RRHeight") + ", " + seen + ", loaded " + Application.loadedLevelName);
				return 0;
			case "menu":
				Engine.Launch ("menu", Scenes.Menu);
				Engine.Frame ();
				for (int i = 1; i < args.Length; i++) {
					if (args[i] == "button") {
						// Engine.All lists only live objects, and each button is a child of its
						// panel, so [0] is the button on the first open panel in creation order.
						Engine.All<ButtonScript> ()[0].ButtonPressed ();
					} else if (args[i] == "show") {
						MenuManager_me menus = Engine.All<MenuManager_me> ()[0];
						// "show 2" picks index 1, Menu2; a number outside 1 to 3 throws
						// IndexOutOfRangeException and ends in usage.
						menus.ShowMenu (new[] { menus.Menu1, menus.Menu2, menus.Menu3 }[int.Parse (args[++i]) - 1]);
					} else if (args[i] == "play") {
						Engine.All<PlayButtonTest> ()[0].PlayPressed ();
					} else {
						throw new ArgumentException (args[i]);
					}
					Engine.Frame ();
					// Names of the live Menu panels come first, then the live Menu_me menus.
					Console.WriteLine ("open: " + string.Join (" ", Engine.All<Menu> ().Select (m => m.gameObject.name).Concat (Engine.All<Menu_me> ().Select (m => m.gameObject.name))));
				}
				return 0;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException) {
		}
		Console.Error.WriteLine (Usage);
		return 1;
	}

	private static void Play (string input, float seconds)
	{
		switch (input) {
		case "space": Engine.PressSpace (); break;
		case "tap": Engine.Tap (); break;
		// A 200 pixel swipe is given in a single frame; the tests show 20 and 50 pixels change no
		// lane.
		case "left": Engine.Swipe (-200.0f, 0.0f); break;
		case "right": Engine.Swipe (200.0f, 0.0f); break;
		case "up": Engine.Swipe (0.0f, 200.0f); break;
		case "down": Engine.Swipe (0.0f, -200.0f); break;
		case "wait": Engine.Wait (seconds); break;
		default: throw new ArgumentException (input);
		}
	}

	private static void Print ()
	{
		// Needs a track scene, because LevelManager.levelManager and its player exist only there.
		PlayerControlls player = LevelManager.levelManager.player.GetComponent<PlayerControlls> ();
		Vector3 p = player.transform.position;
		Console.WriteLine ($"t {Time.time:0.00} scale {Time.timeScale:0.00} lane {player.currentLane} x {p.x:0.00} y {p.y:0.00} z {p.z:0.00} speed {LevelManager.gameSpeed:0.000} grounded {player.grounded} hint \"{LevelManager.levelManager.tutorialText.text}\" powerups {LevelManager.levelManager.tutorialPowerUps.activeSelf} coin {GameObject.Find ("Coin").transform.eulerAngles.y:0} sounds {Scenes.Playing ()}");
	}

	private static string Pref (string key)
	{
		// Reads the prefs file on each call and prints "-" for a key never stored.
		return PlayerPrefs.HasKey (key) ? PlayerPrefs.GetInt (key).ToString () : "-";
	}
}
