/*
 * When pressed, shows the assigned menu and then closes the Menu on this button's parent object.
 */
using UnityEngine;


public class ButtonScript : MonoBehaviour {

		public MenuManager menuManager;
		public GameObject menu;
		
		public void ButtonPressed ()
		{
			menuManager.ShowMenu (menu);
			menuManager.CloseMenu(transform.parent.gameObject.GetComponent<Menu>());
		}
}
