// Stand-in for the Unity engine, not Unity's code: rigidbodies, box colliders and a plain physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody : Component {

		public Vector3 velocity;
	}

	public class Collider : Component {

		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {

		public Vector3 center;
		public Vector3 size = new Vector3 (1.0f, 1.0f, 1.0f);

		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }

		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }
	}

	public static class Physics {

		public static Vector3 gravity = new Vector3 (0.0f, -9.81f, 0.0f);
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			return Colliders ().Where (c => Vector3.Distance (position, new Vector3 (Math.Clamp (position.x, c.min.x, c.max.x), Math.Clamp (position.y, c.min.y, c.max.y), Math.Clamp (position.z, c.min.z, c.max.z))) <= radius).ToArray ();
		}

		/// <summary>
		/// One fixed step: gravity and velocity move each body, a solid collider stops its fall, and
		/// each new overlap of its colliders with a trigger sends OnTriggerEnter to both sides.
		/// </summary>
		internal static void Step (float dt)
		{
			List<BoxCollider> all = Colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (Rigidbody body in Engine.All<Rigidbody> ()) {
				Transform t = body.transform;
				body.velocity = body.velocity + gravity * dt;
				t.position = t.position + body.velocity * dt;
				foreach (BoxCollider c in all.Where (c => Owns (t, c))) {
					foreach (BoxCollider o in all.Where (o => !Owns (t, o) && Overlap (c, o))) {
						if (!c.isTrigger && !o.isTrigger) {
							// Only a body that falls or rests is stopped, and only by lifting it
							// onto the other box's top; Unity's solver also pushes bodies out
							// sideways and stops them from below.
							if (body.velocity.y <= 0.0f) {
								t.position = t.position + new Vector3 (0.0f, o.max.y - c.min.y, 0.0f);
								body.velocity.y = 0.0f;
							}
						} else if (now.Add ((c, o)) && !touching.Contains ((c, o))) {
							// Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and
							// OnTriggerExit.
							Engine.Send (o.gameObject, "OnTriggerEnter", c);
							Engine.Send (c.gameObject, "OnTriggerEnter", o);
						}
					}
				}
			}
			touching = now;
		}

		private static List<BoxCollider> Colliders () { return Engine.All<BoxCollider> ().Where (c => c.enabled).ToList (); }

		private static bool Owns (Transform body, Collider c) { return c.transform == body || c.transform.parent == body; }

		private static bool Overlap (BoxCollider a, BoxCollider b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
		}
	}
}
