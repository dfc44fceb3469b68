// Stand-in for the Unity host, not Unity's code: it loads the scenes that the host builds, steps
// frames in the order of Unity's player loop and feeds the touches and keys that a player gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float until;
		}

		public static float frameLength = 1.0f / 60.0f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		private static readonly List<Routine> routines = new List<Routine> ();
		internal static string pendingLevel;
		private static float fixedTime;

		/// <summary>
		/// Starts the game afresh, as a new launch, with build registered as the scene name.
		/// </summary>
		public static void Launch (string name, Action build)
		{
			scenes[name] = build;
			Time.time = 0.0f;
			Time.unscaledTime = 0.0f;
			Time.timeScale = 1.0f;
			fixedTime = 0.0f;
			Load (name);
		}

		/// <summary>
		/// The components of the objects that are active in the scene.
		/// </summary>
		public static List<T> All<T> () where T : Component
		{
			return objects.Where (o => o.live).SelectMany (o => o.components.OfType<T> ()).ToList ();
		}

		public static void Frame ()
		{
			float delta = frameLength * Time.timeScale;
			Time.time += delta;
			Time.unscaledTime += frameLength;
			foreach (MonoBehaviour b in All<MonoBehaviour> ()) {
				if (!b.started) {
					Wake (b);
					b.started = true;
					Send (b, "Start");
				}
			}
			while (fixedTime + 0.02f <= Time.time) {
				fixedTime += 0.02f;
				Time.deltaTime = 0.02f;
				Call ("FixedUpdate");
				Physics.Step (0.02f);
			}
			Time.deltaTime = delta;
			Call ("Update");
			foreach (Routine r in routines.ToList ()) {
				if (Time.time >= r.until && r.owner.gameObject.live) {
					Resume (r);
				}
			}
			objects.RemoveAll (o => o.destroyed);
			routines.RemoveAll (r => r.owner.gameObject.destroyed);
			Input.down = Input.held = Input.up = Input.space = false;
			if (pendingLevel != null) {
				Load (pendingLevel);
			}
		}

		public static void Wait (float seconds)
		{
			for (int i = (int)Math.Round (seconds / frameLength); i > 0; i--) {
				Frame ();
			}
		}

		public static void PressSpace ()
		{
			Input.space = true;
			Frame ();
		}

		public static void Tap ()
		{
			Touch (true, true, false, 0.0f, 0.0f);
			Touch (false, false, true, 0.0f, 0.0f);
		}

		/// <summary>
		/// A finger put down at the screen's centre, moved dx, dy pixels evenly over the next frames
		/// of seconds (one frame for 0) and lifted in the one after.
		/// </summary>
		public static void Swipe (float dx, float dy, float seconds = 0.0f)
		{
			int frames = Math.Max (1, (int)Math.Round (seconds / frameLength));
			Touch (true, true, false, 0.0f, 0.0f);
			for (int i = 1; i <= frames; i++) {
				Touch (false, true, false, dx * i / frames, dy * i / frames);
			}
			Touch (false, false, true, dx, dy);
		}

		private static void Touch (bool down, bool held, bool up, float dx, float dy)
		{
			Input.down = down;
			Input.held = held;
			Input.up = up;
			Input.mousePosition = new Vector3 (Screen.width / 2.0f + dx, Screen.height / 2.0f + dy, 0.0f);
			Frame ();
		}

		/// <summary>
		/// As when Unity loads a scene: every object exists before the first Awake.
		/// </summary>
		private static void Load (string name)
		{
			objects.Clear ();
			routines.Clear ();
			pendingLevel = null;
			Application.loadedLevelName = name;
			Time.levelStart = Time.time;
			scenes[name] ();
			All<MonoBehaviour> ().ForEach (Wake);
		}

		private static void Wake (MonoBehaviour b)
		{
			if (!b.awake) {
				b.awake = true;
				Send (b, "Awake");
			}
		}

		private static void Call (string message)
		{
			foreach (MonoBehaviour b in All<MonoBehaviour> ()) {
				if (b.gameObject.live) {
					Send (b, message);
				}
			}
		}

		internal static void Send (GameObject target, string message, object argument)
		{
			if (target.live) {
				target.components.OfType<MonoBehaviour> ().ToList ().ForEach (b => Send (b, message, argument));
			}
		}

		/// <summary>
		/// Messages are the scripts' own methods, private ones too, found by name; one that returns
		/// an IEnumerator runs as a coroutine.
		/// </summary>
		private static void Send (MonoBehaviour b, string message, params object[] arguments)
		{
			MethodInfo method = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.Invoke (b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : arguments, null) is IEnumerator routine) {
				b.StartCoroutine (routine);
			}
		}

		internal static void Resume (Routine r)
		{
			if (!r.body.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			r.until = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0.0f);
			if (!routines.Contains (r)) {
				routines.Add (r);
			}
		}
	}
}
