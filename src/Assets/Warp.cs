using UnityEngine;
//Attach this script to a black square not deep enough to see in!
public class Warp : MonoBehaviour
{
	//x, y
	public Vector2 newCoordinates;
	private GameState gs;

	private void Start()
	{
		gs = GameState.Instance;
	}

	//Nothing
	private void Update()
	{

	}

	//Once the player enters this trigger, it is warped to new coords
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject == gs.Player)
		{
			other.transform.position = new Vector3(newCoordinates.x, newCoordinates.y, 0);
		}
	}
}
