using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's run state, shared by the scripts as statics and fresh on each load, and the scene
/// objects that the tutorials show and hide.
/// </summary>
public class LevelManager : MonoBehaviour {

	public static LevelManager levelManager;

	public static bool tutorialOpened;
	public static float timescale = 1.0f;
	public static bool gameStarted;
	public static bool gamePaused;
	public static bool canStartRun;
	public static bool sound = true;
	public static float gameSpeed = 1.0f;

	public bool tutorial;

	public GameObject tutorialPowerUps;
	public Animator gamePanelAnimator;
	public GameObject tutorialHand;
	public GameObject tutorialSwipeTrail;
	public Text tutorialText;
	public Text tutorialTextShade;
	public GameObject player;
	public GameObject tapToStartImage;

	private void Awake ()
	{
		levelManager = this;
		tutorialOpened = false;
		timescale = 1.0f;
		gameStarted = false;
		gamePaused = false;
		canStartRun = false;
		sound = true;
		gameSpeed = 1.0f;
	}
}
