/*
 * Shows a panel by activating it; closes a Menu by deactivating its object.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

	public void ShowMenu (GameObject menu)
	{
		menu.SetActive (true);
	}

	public void CloseMenu (Menu menu)
	{
		menu.gameObject.SetActive (false);
	}
}
