using UnityEngine;

/// <summary>
/// Marks a menu panel for MenuManager.CloseMenu.
/// </summary>
public class Menu : MonoBehaviour {
}
