/*
 * Destroys the door on the first frame GameState reports the named objective as true.
 */
using UnityEngine;

public class ObjectiveDoor : MonoBehaviour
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
			Destroy(gameObject);
		}
	}
}
