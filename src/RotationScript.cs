/*
 * Spins this object around its y axis at speed degrees per second.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour {

	public float speed;

	private void FixedUpdate ()
	{
		transform.Rotate (0.0f, Time.deltaTime * speed, 0.0f);
	}
}
