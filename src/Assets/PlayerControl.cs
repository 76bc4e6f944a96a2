/*
 * Turns axis input into motion of the player's Rigidbody2D, drives the walk animation, publishes a
 * noise level to GameState, and fires projectiles or throws a coin. Start registers this object
 * with GameState, which other scripts use to find the player; on death it clears the shared state
 * and loads the menu.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
	public float speed = 5f;
	public float maxVelocity = 10f;
	public const float soundMultiplier = 1.84f;
	public bool useForce = false;
	private Rigidbody2D playerRigidbody2D;
	private Animator animator;
	private GameState gs;
	public GameObject coinPrefab;

	private void Start()
	{
		playerRigidbody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		gs = GameState.Instance;
		gs.registerPlayer(gameObject);
	}

	private void Update()
	{
		Vector2 direction;
		
		if(gs.isPaused)
			direction = new Vector2(0, 0);
		else
		{		
			direction = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
			// Capping the length at 1 keeps diagonals from being faster; (1,1) becomes about
			// (0.71,0.71).
			if(direction.magnitude > 1f)
				direction.Normalize();
		}

		if(Input.GetAxis ("Sneak") != 0)
		{
			direction = direction/2;
		}

		//Animation stuff
		if(animator != null)
		{
			if(direction.x < 0)
			{
				animator.SetInteger("direction", 2);
			}
			else if(direction.x > 0)
			{
				animator.SetInteger("direction", 3);
			}
			else if(direction.y < 0)
			{
				animator.SetInteger("direction", 1);
			}
			else if(direction.y > 0)
			{
				animator.SetInteger("direction", 0);
			}
			
			if(direction.magnitude <= 0.0001f)
			{
				animator.SetBool("isWalking", false);
			}
			else
			{
				animator.SetBool("isWalking", true);
			}
		}

		// Full input gives a sound level of 1.84, and sneaking at most 0.92.
		gs.playerSound = direction.magnitude * soundMultiplier;
		
		if(useForce)
		{
			playerRigidbody2D.AddForce(direction * speed);

			if(playerRigidbody2D.velocity.magnitude > maxVelocity)
			{
				// Clamps speed to maxVelocity while keeping the heading.
				playerRigidbody2D.velocity = playerRigidbody2D.velocity.normalized;
				playerRigidbody2D.velocity = playerRigidbody2D.velocity * maxVelocity;
			}
		}
		else
		{
			playerRigidbody2D.velocity = direction * speed;
		}

		float attack = Input.GetAxis("Fire1");

		if(!gs.isPaused && attack != 0)
		{
			SendMessage("createProjectile", 0, SendMessageOptions.DontRequireReceiver);
		}

		// Only one coin may be out at a time, as gs.coin must be null before another is made.
		if(Input.GetAxis("Fire2") != 0 && coinPrefab != null && gs.coin == null)
		{
			gs.coin = (GameObject) Instantiate(coinPrefab, transform.position, Quaternion.identity);
			CoinThrown ct = gs.coin.GetComponent<CoinThrown>();
			// The throw aims from the screen centre toward the mouse cursor.
			Vector2 mouseOffset = new Vector2(Input.mousePosition.x - Screen.width / 2f, Input.mousePosition.y - Screen.height / 2f);
			ct.direction = mouseOffset.normalized;
		}
	}

	public void OnDeath()
	{
		gs.clearEverything();
		Application.LoadLevel("menu");
	}
}
