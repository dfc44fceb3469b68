/*
 * Four seconds after start, writes the screen's width and height into this object's UI Text.
 */
using UnityEngine;
using System.Collections;

public class S : MonoBehaviour {

	// Use this for initialization
	private IEnumerator Start () 
	{
		yield return new WaitForSeconds (4.0f);

		GetComponent<UnityEngine.UI.Text> ().text = Screen.width.ToString () + " x " + Screen.height.ToString();
	}
}
