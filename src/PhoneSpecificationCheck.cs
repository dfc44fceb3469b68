/*
 * Chooses a render resolution once and reapplies it on later launches. Awake stores the native
 * screen size under RRHeight/RRWidth if those keys are absent. If GPHeight is missing, it measures
 * a smoothed frame time for two seconds and, using the fps and the main camera's aspect, may lower
 * the resolution and save it under GPWidth/GPHeight; otherwise it applies the saved size. Each
 * coroutine waits one second, plays FromBlack on blackImage and then destroys this object.
 */
using UnityEngine;
using System.Collections;

public class PhoneSpecificationCheck : MonoBehaviour {

	public Animator blackImage;

	/// <summary>
	/// An exponential moving average of Time.deltaTime, updated in Update with a weight of 0.1.
	/// </summary>
	private float deltatime;
	private float fps;
	private int times;

	private void Awake () 
	{
		Screen.fullScreen = true;

		if (!PlayerPrefs.HasKey ("RRHeight")) 
		{
			PlayerPrefs.SetInt ("RRHeight", Screen.height);
		}
		if (!PlayerPrefs.HasKey ("RRWidth")) 
		{
			PlayerPrefs.SetInt ("RRWidth", Screen.width);
		}

		if (!PlayerPrefs.HasKey ("GPHeight")) 
		{
			StartCoroutine (FpsCount ());

		} else 
		{
			StartCoroutine (ChangeResolutionFromPrefs ());
		}
	}

	private IEnumerator ChangeResolutionFromPrefs ()
	{
		Screen.SetResolution (PlayerPrefs.GetInt ("GPWidth"), PlayerPrefs.GetInt ("GPHeight"), true);
		yield return new WaitForSeconds (1.0f);
		blackImage.Play ("FromBlack", 0, 0.0f);
		Destroy (gameObject);
	}

	private IEnumerator FpsCount ()
	{
		yield return new WaitForSeconds (2.0f);

		// For example, a smoothed frame time of 0.025 s gives 40 fps, which is below 48, so the
		// lowering table is used.
		fps = 1.0f / deltatime;

		if (fps < 48.0f) 
		{
			StartCoroutine (ChangeResolutionToLower());
		} else {
			StartCoroutine(ChangeResolutionToLowerIfFullHD());
		}
	}

	private IEnumerator ChangeResolutionToLowerIfFullHD ()
	{
		// Aspect is width over height, so the 0.5 to 0.572 band covers tall portrait screens such
		// as 1080x1920 (0.5625). Within that band, a width over 1000 px drops to 720x1280.
		if (Camera.main.aspect > 0.5f && Camera.main.aspect < 0.572f) 
		{
			if (Screen.width > 1000.0f) 
			{
				Screen.SetResolution (720, 1280, true);
				
				PlayerPrefs.SetInt ("GPWidth", 720);
				PlayerPrefs.SetInt ("GPHeight", 1280);
			}
		} else
		{
			
			// Outside the aspect band, the current size is saved so that later launches skip the
			// measurement. An in-band screen 1000 px wide or less saves nothing.
			PlayerPrefs.SetInt ("GPWidth", Screen.width);
			PlayerPrefs.SetInt ("GPHeight", Screen.height);
		}
		
		yield return new WaitForSeconds (1.0f);
		
		blackImage.Play("FromBlack", 0, 0.0f);
		Destroy (gameObject);
	}

	private IEnumerator ChangeResolutionToLower ()
	{
		{
			// The branches select on aspect first, then on width. For example, 800x1280 (aspect
			// 0.625, width over 750) becomes 480x800. A screen that matches no branch keeps its
			// size and saves no GP keys, so the measurement runs again on the next launch.
			if (Camera.main.aspect > 0.5f && Camera.main.aspect < 0.572f) 
			{
				if (Screen.width > 1000.0f) 
				{
					Screen.SetResolution (720, 1280, true);
					
					PlayerPrefs.SetInt ("GPWidth", 720);
					PlayerPrefs.SetInt ("GPHeight", 1280);
				} else if (Screen.width > 700.0f) 
				{
					Screen.SetResolution (480, 800, true);
					
					PlayerPrefs.SetInt ("GPWidth", 480);
					PlayerPrefs.SetInt ("GPHeight", 800);
				} else if (Screen.width > 520.0f) 
				{
					Screen.SetResolution (405, 720, true);
					
					PlayerPrefs.SetInt ("GPWidth", 405);
					PlayerPrefs.SetInt ("GPHeight", 720);
				} else if (Screen.width > 450.0f) 
				{
					Screen.SetResolution (405, 720, true);
					
					PlayerPrefs.SetInt ("GPWidth", 405);
					PlayerPrefs.SetInt ("GPHeight", 720);
				}
			} else if (Camera.main.aspect >= 0.572f && Camera.main.aspect < 0.59f) 
			{
				Screen.SetResolution (500, 854, true);

				PlayerPrefs.SetInt ("GPWidth", 500);
				PlayerPrefs.SetInt ("GPHeight", 854);
			} else if (Camera.main.aspect >= 0.59f && Camera.main.aspect < 0.7f) 
			{
				if (Screen.width > 750.0f) 
				{
					Screen.SetResolution (480, 800, true);
					
					PlayerPrefs.SetInt ("GPWidth", 480);
					PlayerPrefs.SetInt ("GPHeight", 800);
				} else {
					Screen.SetResolution (400, 640, true);
					
					PlayerPrefs.SetInt ("GPWidth", 400);
					PlayerPrefs.SetInt ("GPHeight", 640);
				}
			} else if (Camera.main.aspect >= 0.7f && Camera.main.aspect < 0.9f) 
			{
				if (Screen.width > 1400.0f) 
				{
					Screen.SetResolution(1050, 1400, true);
					
					PlayerPrefs.SetInt ("GPWidth", 1050);
					PlayerPrefs.SetInt ("GPHeight", 1400);
				} else if (Screen.width > 1000.0f) 
				{
					Screen.SetResolution(600, 800, true);
					
					PlayerPrefs.SetInt ("GPWidth", 600);
					PlayerPrefs.SetInt ("GPHeight", 800);
				} else if (Screen.width > 700.0f) 
				{
					Screen.SetResolution(480, 640, true);
					
					PlayerPrefs.SetInt ("GPWidth", 480);
					PlayerPrefs.SetInt ("GPHeight", 640);
				}
			}
		}

		yield return new WaitForSeconds (1.0f);

		blackImage.Play("FromBlack", 0, 0.0f);
	
		Destroy (gameObject);
	}

	void Update () 
	{
		// Each frame moves the average 10% of the way toward the latest frame time, which smooths
		// out spikes before FpsCount reads it.
		deltatime += (Time.deltaTime - deltatime) * 0.1f;
	}
}
