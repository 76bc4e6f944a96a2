/*
 * Draws the main menu each GUI pass with a title box and four stacked buttons that load one of
 * three scenes or quit the application.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Each rect is computed once, from the screen size when the component is created. Buttons are
	/// 140 by 40 and start 50 pixels apart, so on an 800-wide screen each spans x 330 to 470.
	/// </summary>
	private Rect level1Rect = new Rect(Screen.width / 2 - 70, Screen.height / 2 - 40, 140, 40);
	private Rect level2Rect = new Rect(Screen.width / 2 - 70, Screen.height / 2 - 40 + 50, 140, 40);
	private Rect level3Rect = new Rect(Screen.width / 2 - 70, Screen.height / 2 - 40 + 100, 140, 40);
	private Rect quitRect = new Rect(Screen.width / 2 - 70, Screen.height / 2 - 40 + 150, 140, 40);
	private Rect title = new Rect(Screen.width / 2 - 150, Screen.height / 2 - 140, 300, 40);

	//Nothing
	private void Start()
	{
	}
	
	//Nothing
	private void Update()
	{
	}

	//Loads a scene when menu button is pressed
	private void OnGUI()
	{
		GUI.skin.label.fontSize = 50;
		GUI.Box(title, "MAZURKA");
		if(GUI.Button(level1Rect, "Level 1"))
		{
			//change to level 0001
			Application.LoadLevel("mapGenTest");
		}
		
		if(GUI.Button(level2Rect, "Level 2"))
		{
			//change to level 0002
			Application.LoadLevel("level02");
		}
		
		if(GUI.Button(level3Rect, "Level 3"))
		{
			//change to level 0003
			Application.LoadLevel("level03");
		}
		
		if(GUI.Button(quitRect, "Quit"))
		{
			Application.Quit();
		}
	}
}
