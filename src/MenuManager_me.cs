using UnityEngine;

public class MenuManager_me : MonoBehaviour {

	public Menu_me CurrentMenu;
	
	public Menu_me Menu1;
	public Menu_me Menu2;
	public Menu_me Menu3;

	// Use this for initialization
	public void Start() {
		ShowMenu(CurrentMenu);
	}

	/// <summary>
	/// At Start the current menu is closed and reopened. A null argument throws.
	/// </summary>
	public void ShowMenu(Menu_me menu) {
		if (CurrentMenu != null) {
			// close menu if current menu is not empty
			CurrentMenu.IsOpen = false;
		}
		
		CurrentMenu = menu;
		CurrentMenu.IsOpen = true;

		menu.gameObject.SetActive(true);
	}
}
