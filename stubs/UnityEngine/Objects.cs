// Stand-in for the Unity engine, not Unity's code: scene objects, components and the scripts' base class.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class GameObject {

		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool destroyed;
		private bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }

		/// <summary>
		/// Active itself and under active parents, as Unity's activeInHierarchy.
		/// </summary>
		internal bool live { get { return active && (transform.parent == null || transform.parent.gameObject.live); } }

		public void SetActive (bool value) { active = value; }

		public static GameObject Find (string name) { return Engine.objects.Find (o => o.name == name && o.live); }

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }
	}

	public class Component {

		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component {

		public Transform parent;
		public Vector3 eulerAngles;
		private Vector3 localPosition;

		/// <summary>
		/// The parent's position plus this one's offset; children don't turn with their parent.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void Rotate (float x, float y, float z)
		{
			eulerAngles = new Vector3 ((eulerAngles.x + x) % 360.0f, (eulerAngles.y + y) % 360.0f, (eulerAngles.z + z) % 360.0f);
		}
	}

	public class MonoBehaviour : Component {

		internal bool awake, started;

		public void StartCoroutine (IEnumerator routine) { Engine.Resume (new Engine.Routine { owner = this, body = routine }); }

		/// <summary>
		/// The object leaves the scene at the end of the frame, and its coroutines with it.
		/// </summary>
		public static void Destroy (GameObject obj) { obj.destroyed = true; }
	}
}
