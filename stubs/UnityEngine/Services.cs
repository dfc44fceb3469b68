// Stand-in for the Unity engine, not Unity's code: time, input, screen, camera, animator, audio,
// prefs, level loading and logging, as far as the scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Time {

		public static float time;
		public static float unscaledTime;
		public static float deltaTime;
		public static float timeScale = 1.0f;
		internal static float levelStart;

		public static float timeSinceLevelLoad { get { return time - levelStart; } }
	}

	public enum KeyCode { Space }

	public static class Input {

		public static Vector3 mousePosition;
		internal static bool down, held, up, space;

		public static bool GetMouseButtonDown (int button) { return button == 0 && down; }

		public static bool GetMouseButton (int button) { return button == 0 && held; }

		public static bool GetMouseButtonUp (int button) { return button == 0 && up; }

		public static bool GetKeyDown (KeyCode key) { return key == KeyCode.Space && space; }
	}

	/// <summary>
	/// The device's screen; the host sets its size through SetResolution.
	/// </summary>
	public static class Screen {

		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static bool fullScreen;

		public static void SetResolution (int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public class Camera : Component {

		public static Camera main { get { return Engine.All<Camera> ().FirstOrDefault (c => c.tag == "MainCamera"); } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Orthographic at Unity's default size 5: the screen's height spans 10 world units.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			float unit = 10.0f / Screen.height;
			return transform.position + new Vector3 ((position.x - Screen.width / 2.0f) * unit, (position.y - Screen.height / 2.0f) * unit, 0.0f);
		}
	}

	/// <summary>
	/// Plays no animation: it keeps the state played, the parameters set and the layer weights.
	/// </summary>
	public class Animator : Component {

		public string state;
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
		private readonly Dictionary<int, float> weights = new Dictionary<int, float> ();

		public void Play (string stateName, int layer = 0, float normalizedTime = 0.0f) { state = stateName; }

		public void SetTrigger (string name) { parameters[name] = true; }

		public void SetBool (string name, bool value) { parameters[name] = value; }

		public void SetFloat (string name, float value) { parameters[name] = value; }

		public float GetLayerWeight (int layer) { return weights.TryGetValue (layer, out float weight) ? weight : layer == 0 ? 1.0f : 0.0f; }

		public void SetLayerWeight (int layer, float weight) { weights[layer] = weight; }
	}

	/// <summary>
	/// Has no clip: a sound plays from Play until Stop.
	/// </summary>
	public class AudioSource : Component {

		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }

		public void Stop () { isPlaying = false; }
	}

	/// <summary>
	/// Kept as key=value lines in the file at path, so that a later launch finds them.
	/// </summary>
	public static class PlayerPrefs {

		public static string path = "PlayerPrefs.txt";

		public static bool HasKey (string key) { return Read ().ContainsKey (key); }

		public static int GetInt (string key) { return Read ().GetValueOrDefault (key); }

		public static void SetInt (string key, int value)
		{
			Dictionary<string, int> prefs = Read ();
			prefs[key] = value;
			File.WriteAllLines (path, prefs.Select (p => p.Key + "=" + p.Value));
		}

		private static Dictionary<string, int> Read ()
		{
			return File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();
		}
	}

	public static class Application {

		public static string loadedLevelName;

		/// <summary>
		/// The scene that the host registered under name replaces this one at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name) { Engine.pendingLevel = name; }
	}

	public static class Debug {

		public static void Log (object message) { Console.WriteLine (message); }
	}

	public class WaitForSeconds {

		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.UI {

	public class Text : Component {

		public string text = "";
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter {

	/// <summary>
	/// Only gives the namespaces that PlayButtonTest names; it uses nothing in them.
	/// </summary>
	internal class Namespace { }
}
