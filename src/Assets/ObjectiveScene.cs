using UnityEngine;

public class ObjectiveScene : MonoBehaviour
{
	private GameState gs;
	public string objective = "key";

	private void Start()
	{
		gs = GameState.Instance;
	}
	
	private void Update()
	{
		if(gs.getBoolObjective(objective))
		{
			//clear waypoints and objectives
			gs.clearEverything();
			//return to the menu
			Application.LoadLevel("menu");
		}
	}
}
