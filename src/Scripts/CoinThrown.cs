using UnityEngine;

/**
 * Moves the thrown coin for a short time, lets it sit for a moment, then destroys it.
 * Manipulates the global coin variable in GameState, see GameState documentation if confused
 */
public class CoinThrown : MonoBehaviour {
	public Vector2 direction;
	public float speed = 7f;
	public float timeAlive = 0.5f;
	
	GameState gs;
	bool inAir = true;

	public bool isInAir
	{
		get{
			return inAir;
		}
	}
	
	// Use this for initialization
	void Start () {
		gs = GameState.Instance;
		
		// Registers itself as the global coin, replacing any previous reference.
		gs.coin = gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if(inAir)
		{
			rigidbody2D.velocity =  direction * speed;
		}else{
			//Sit
			rigidbody2D.velocity = new Vector2();
		}			
		timeAlive -= Time.deltaTime;
		if(timeAlive <= 0)
		{
			// The coin flies for timeAlive (0.5 s by default), then sits for 1 s before being
			// destroyed.
			if(inAir)
			{
				timeAlive = 1;
				inAir = false;
			}else{
				Object.Destroy(gameObject);
			}
		}
	}
	
	public void OnDestroy()
	{
		// Clears the global coin so AIdetect stops checking it.
		gs.coin = null;
	}
}
