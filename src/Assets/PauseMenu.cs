/*
 * Toggles GameState's shared pause flag with Escape. While paused, draws a full-screen box with
 * Quit, Settings and Resume buttons.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	private float pauseTime;
	private GameState gs;
	private float pauseCooldownTime = 0.5f;
	/// <summary>
	/// The box is inset 5 pixels on each side. On an 800-wide screen, x = 400 - (790 / 2) = 5 and
	/// the width is 790.
	/// </summary>
	private Rect guiBox = new Rect(Screen.width / 2 - (Screen.width-10) / 2, Screen.height / 2 - (Screen.height-10) / 2, Screen.width-10, Screen.height-10);
	private Rect quitRect = new Rect(Screen.width / 2 - 70, Screen.height / 2 - 40 + 70, 140, 40);
	private Rect settingsRect = new Rect(Screen.width / 2 - 70, Screen.height / 2 - 40 + 20, 140, 40);
	private Rect resumeRect = new Rect(Screen.width / 2 - 70, Screen.height / 2 - 40 - 30, 140, 40);
	

	private void Start()
	{
		gs = GameState.Instance;
	}
	
	private void Update()
	{
		pauseTime -= Time.deltaTime;

		if(pauseTime < 0f)
			pauseTime = 0f;
		
		// After a toggle, Escape is ignored until the clamped countdown reaches zero, 0.5 seconds
		// by default.
		if(Input.GetKeyDown(KeyCode.Escape) && pauseTime == 0)
		{
			pauseTime = pauseCooldownTime;
			gs.isPaused = !gs.isPaused;
		}
	}

	public void OnGUI()
	{
		if(gs.isPaused)
		{
			GUI.Box(guiBox, "Pause Menu");

			if(GUI.Button(quitRect, "Quit"))
			{
				Application.LoadLevel("menu");
				gs.clearEverything();
			}

			if(GUI.Button(settingsRect, "Settings"))
			{
				gs.isPaused = false;
			}

			if(GUI.Button(resumeRect, "Resume"))
			{
				gs.isPaused = false;
			}
		}
	}
}
