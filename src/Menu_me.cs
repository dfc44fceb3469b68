/*
 * Setting IsOpen stores the flag and shows or hides the object.
 */
using UnityEngine;

public class Menu_me : MonoBehaviour {

	private bool isOpen;

	public bool IsOpen {
		get { return isOpen; }
		set {
			isOpen = value;
			gameObject.SetActive (value);
		}
	}
}
