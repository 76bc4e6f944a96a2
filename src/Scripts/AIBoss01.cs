/*
 * Runs a three-stage boss that stays idle and invulnerable until the player comes within
 * activationRadius, then cycles timed movement modes while asking for projectiles every frame.
 * Each form is a small state machine: while modeTimer is positive the current movement runs, and
 * when it runs out that frame only picks the next movement and its duration. OnDeath advances
 * MELEE to BULLET to ROCKET by reviving, and destroys the object after the rocket form.
 * moveToPlayer and strafeSideways both push the Rigidbody2D with a force scaled by speed and frame
 * time.
 */
using UnityEngine;

/**
 * AI Boss is three forms.
 * 
 * 		melee	 	- 		melee form 
 * 		bullet		-		bullet form
 * 		rocket		-		rocket form
 */
public class AIBoss01 : MonoBehaviour {
	private const float activationRadius = 3f;

	private bool activated;

	private enum Forms{
		MELEE,
		BULLET,
		ROCKET
	};
	
	private enum MovementForms{
		WALK_TO_PLAYER,
		CHARGE,
		STRAFE,
		REVERSE
	};
	
	private Forms currentForm;
	private MovementForms currentMForm;
	
	private GameState gs;
	private Health health;
	
	/// <summary>
	/// Force scale for all movement calls; the rocket form overwrites it with 5.
	/// </summary>
	private float speed = 1400f;
	private float modeTimer;
	private float chargeMultiplier = 4f;
	private Vector3 prevDirection;
	/// <summary>
	/// Cleared each time a STRAFE phase starts, so strafeSideways picks a side once per phase.
	/// </summary>
	private bool directionSet;
	private bool strafeRight = true;
	
	// Use this for initialization
	void Start () {
		gs = GameState.Instance;
		currentForm = Forms.MELEE;
		currentMForm = MovementForms.WALK_TO_PLAYER;
		health = GetComponent<Health>();
		modeTimer = 3f;
		health.invulnerable = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Before activation nothing else runs and modeTimer does not count down.
		if(!activated)
		{
			if((gs.Player.transform.position - transform.position).magnitude < activationRadius)
			{
				activated = true;
				health.invulnerable = false;
				// Reaches every component on this object or its children that has a BossActivated
				// method, such as BossMusic.
				BroadcastMessage("BossActivated");
			}
			
			return;
		}
	
		// Melee loop: walk toward the player for 3 s, charge at chargeMultiplier for 0.8 s,
		// repeat.
		if(currentForm == Forms.MELEE)
		{
			if(modeTimer > 0)
			{
				switch(currentMForm)
				{
				case MovementForms.WALK_TO_PLAYER:
					moveToPlayer(1f);
					break;
				case MovementForms.CHARGE:
					moveToPlayer(chargeMultiplier);
					break;
				}
			}
			else{
				switch(currentMForm)
				{
				case MovementForms.WALK_TO_PLAYER:
					modeTimer = 0.8f;
					currentMForm = MovementForms.CHARGE;
					break;
				case MovementForms.CHARGE:
					modeTimer = 3f;
					currentMForm = MovementForms.WALK_TO_PLAYER;
					break;
				}
			}
			
			// Sent on every active frame with the form index 0, 1 or 2; no error if nothing
			// receives it.
			SendMessage("createProjectile",0, SendMessageOptions.DontRequireReceiver);
		}else if(currentForm == Forms.BULLET)
		{
			if(modeTimer > 0)
			{
				switch(currentMForm)
				{
				case MovementForms.WALK_TO_PLAYER:
					moveToPlayer(1f);
					break;
				case MovementForms.REVERSE:
					moveToPlayer(-1f);
					break;
				case MovementForms.STRAFE:
					strafeSideways(2f);
					break;
				}
			}
			else{
				switch(currentMForm)
				{
				case MovementForms.WALK_TO_PLAYER:
				case MovementForms.REVERSE:
					modeTimer = 1f;
					currentMForm = MovementForms.STRAFE;
					directionSet = false;
					break;
				case MovementForms.STRAFE:
					modeTimer = 1.5f;
					// About a 70% chance to walk toward the player, otherwise back away, for 1.5 s
					// either way.
					if(Random.value > 0.3)
					{
						currentMForm = MovementForms.WALK_TO_PLAYER;
					}else{
						currentMForm = MovementForms.REVERSE;
					}
					break;
				}
			}
			
			SendMessage("createProjectile",1, SendMessageOptions.DontRequireReceiver);
		}else if(currentForm == Forms.ROCKET)
		{
			if(modeTimer > 0)
			{
				switch(currentMForm)
				{
				case MovementForms.WALK_TO_PLAYER:
					moveToPlayer(1f);
					break;
				case MovementForms.CHARGE:
					moveToPlayer(3f);
					break;
				case MovementForms.STRAFE:
					strafeSideways(1.2f);
					break;
				}
			}
			else{
				switch(currentMForm)
				{
				case MovementForms.CHARGE:
				case MovementForms.WALK_TO_PLAYER:
					modeTimer = 1f;
					directionSet = false;
					currentMForm = MovementForms.STRAFE;
					break;
				case MovementForms.STRAFE:
					// About a 40% chance of a 2 s walk, otherwise a 0.8 s charge at 3x.
					if(Random.value > 0.6)
					{
						modeTimer = 2f;
						currentMForm = MovementForms.WALK_TO_PLAYER;
					}else{
						modeTimer = 0.8f;
						currentMForm = MovementForms.CHARGE;
					}
					break;
				}
			}
			
			SendMessage("createProjectile",2, SendMessageOptions.DontRequireReceiver);
		}
		
		modeTimer -= Time.deltaTime;
	}
	
	/*
	 * Attempts to move towards the player, produce a behaviour denoising the behaviour of move.
	 * Parameter: speedBoost, another multplier on the speed of the player
	 */
	private void moveToPlayer(float speedBoost)
	{
		Vector3 directionToPlayer = (gs.Player.transform.position - transform.position).normalized;
		
		// Boosts of 1 or less, including the -1 reverse, refresh the stored heading; a charge (4
		// or 3) keeps the last stored one and runs straight. Example: speed 1400, boost 4, frame
		// 0.02 s gives a force of 112.
		if(speedBoost <= 1)
		{
			prevDirection = directionToPlayer;
		}
		Vector2 direction = new Vector2(prevDirection.x,prevDirection.y);
		
		rigidbody2D.AddForce(direction * speed * speedBoost * Time.deltaTime);
	}
	
	/*
	 * Produces a behaviour denoising the strafe in a perpendicular direction to the vector of this entity's location and the player's.
	 * Parameter: multiplier on speed
	 */
	private void strafeSideways(float speedBoost)
	{
		if(!directionSet)
		{
			strafeRight = Random.value > 0.5f;
			directionSet = true;
		}
	
		
		Vector3 directionToPlayer = (gs.Player.transform.position - transform.position).normalized;
		
		Vector2 direction;
		if(strafeRight)
		{
			// Turns the player direction by -90 degrees: player straight above, (0,1), gives
			// (1,0), to the right; the else branch gives the opposite side.
			direction = new Vector2(directionToPlayer.y,-directionToPlayer.x);
		}else{
			direction = new Vector2(-directionToPlayer.y,directionToPlayer.x);
		}
		
		rigidbody2D.AddForce(direction * speed * speedBoost * Time.deltaTime);
	}
	
	
	/*
	 * Revives to the next form if dead, else destroys this gameobject.
	 */
	public void OnDeath()
	{
		// Each revive calls health.revive(10) and resets the timer so the new form starts in a
		// fixed movement; the bullet form begins by backing away for 1.5 s.
		if(currentForm == Forms.MELEE)
		{
			health.revive(10);
			currentForm = Forms.BULLET;
			modeTimer = 1.5f;
			currentMForm = MovementForms.REVERSE;
			
			Debug.Log("Revived to Bullet mode");
		}else if(currentForm == Forms.BULLET)
		{
			health.revive(10);
			currentForm = Forms.ROCKET;
			// Shrinks the force scale from 1400 to 5 for every later movement call.
			speed = 5f;
			modeTimer = 2f;
			currentMForm = MovementForms.WALK_TO_PLAYER;
			Debug.Log("Revived to Rocket mode");
		}else{
			Object.Destroy(gameObject);
		}
	}
}
