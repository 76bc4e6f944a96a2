/*
 * Steers a guard from AIdetect's flags: with nothing seen or heard it follows WaypointPather,
 * setting velocity directly or, with an Animator, adding force and updating the walk animation and
 * light. When seen it only stops the walk animation here; when heard it turns toward a stored
 * heading or sweeps around searching. OnHurt and OnCoinDetect store that heading in nextQuaternion
 * for the turning branches.
 */
using UnityEngine;

/**
 * Patrols along waypoints, turns towards noises, hurt sources and coins.
 */
public class AIPatrol : MonoBehaviour {
	public float speed = 3f;
	const float rotationLimiter = 1.2f;
	const float hurtTimeout = 3f;
	
	bool wasInDetectedState = false;
	
	AIdetect aidetect;
	WaypointPather pather;
	RotateToMovement rtm;
	Animator animator;
	LightBase lightBase;
	
	bool nextQuaternionSet;
	Quaternion nextQuaternion;
	float hurtTime = 0f;
	GameState gs;
	
	public Quaternion lightRotation
	{
		get{
			if(lightBase != null)
				return lightBase.transform.rotation;
			// Without a LightBase this is an all-zero quaternion, not Quaternion.identity.
			return new Quaternion();
		}
	}
	// Use this for initialization
	void Start () {
		gs = GameState.Instance;
		aidetect = GetComponent<AIdetect>();
		if(aidetect == null)
		{
			aidetect = GetComponentInChildren<AIdetect>();
		}
		pather = GetComponent<WaypointPather>();
		rtm = GetComponent<RotateToMovement>();
		animator = GetComponent<Animator>();
		lightBase = GetComponentInChildren<LightBase>();
	}
	
	// Update is called once per frame
	void Update () {
		if(rtm!=null)
		{
			rtm.disable = false;
		}
	
		// The hurt branch below is reached only while SoundDetected is true and Detected is false,
		// since this first branch takes the case with neither.
		if(!aidetect.Detected && !aidetect.SoundDetected)
		{
			// The first quiet frame after being seen only marks the pather off its path and skips
			// movement.
			if(wasInDetectedState)
			{
				pather.offPath = true;
				wasInDetectedState = false;
				return;
			}
			
			if(animator==null)
			{
				rigidbody2D.velocity = pather.getDirection() * speed * Time.deltaTime;
			}else{
				// Example: speed 3, frame 0.02 s and factor 2600 give 156 per unit of direction.
				Vector3 force = pather.getDirection() * speed * Time.deltaTime * 2600;
				rigidbody2D.AddForce(force);
				setAnimatorDirection(force.normalized);
			}
		}else if(aidetect.Detected)
		{
			wasInDetectedState = true;
			
			if(animator!=null)
			{
				setAnimatorDirection(new Vector3());	
			}
		}else if(hurtTime!=0){
			if(rtm!=null)
			{
				rtm.disable = true;
				transform.rotation = Quaternion.Lerp(transform.rotation, nextQuaternion, 0.3f);
			}else if(animator!=null)
			{
				// While not seen this also snaps the light toward the player, and the Lerp below
				// then pulls it 30% toward nextQuaternion.
				setAnimatorDirection(gs.Player.transform.position - transform.position);
				
				lightBase.transform.rotation = Quaternion.Lerp(lightBase.transform.rotation, nextQuaternion, 0.3f);
			}
		}else if(aidetect.SoundDetected){
			//this part involves locating the player
			if(rtm!=null)
			{
				rtm.disable = true;
				// Spins speed/1.2 degrees per frame, 2.5 with the default speed of 3.
				transform.Rotate(new Vector3(0, 0, 1), speed/rotationLimiter);				
			}else if(animator!=null)
			{
				setAnimatorDirection(new Vector3());
				
				// A target almost a half turn past the current light angle is picked at the start
				// of a search or once the light is within 0.1 degrees of the old one, so the light
				// sweeps back and forth.
				if(!nextQuaternionSet || Mathf.Abs(nextQuaternion.eulerAngles.z - lightBase.transform.rotation.eulerAngles.z) < 0.1f)
				{
					nextQuaternion = Quaternion.Euler(0, 0, lightBase.transform.rotation.eulerAngles.z + 179.99998f);
					nextQuaternionSet = true;
				}
				
				lightBase.transform.rotation = Quaternion.Lerp(lightBase.transform.rotation, nextQuaternion, 0.1f);	
			}
		}
		
		if(!aidetect.SoundDetected)
		{
			nextQuaternionSet = false;
		}
		
		// Counts down from hurtTimeout and clamps to exactly 0, which the checks above treat as
		// not hurt.
		if(hurtTime != 0)
		{
			hurtTime -= Time.deltaTime;
			if(hurtTime < 0)
			{
				hurtTime = 0;
			}
		}
	}
	
	private void setAnimatorDirection(Vector3 vel)
	{

		if(animator==null)
		{
			return;
		}
	
		// Sets 0 for positive y, 1 for negative y, 2 for negative x, 3 for positive x; ties go to
		// the x test, and a zero vector leaves the direction as it was but stops walking.
		if(Mathf.Abs(vel.y) > Mathf.Abs(vel.x))
		{
			if(vel.y > 0)
			{
				animator.SetInteger("direction", 0);
			}else if(vel.y <0)
			{
				animator.SetInteger("direction", 1);
			}
		}else{
			if(vel.x < 0)
			{
				animator.SetInteger("direction", 2);
			}else if(vel.x > 0)
			{
				animator.SetInteger("direction", 3);
			}
		}
		
		if(!aidetect.Detected && vel.magnitude!=0)
		{
			lightBase.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(vel.y, vel.x)*Mathf.Rad2Deg);
		}
		
		if(vel.magnitude <= 0.0001)
		{
			animator.SetBool("isWalking", false);
		}else{
			animator.SetBool("isWalking", true);
		}
	}
	
	public void OnHurt()
	{
		// Makes the hurt branch turn toward where the player is at this moment, for 3 s.
		hurtTime = hurtTimeout;
		Vector3 directionToPlayer = gs.Player.transform.position - transform.position;
		nextQuaternion = Quaternion.Euler(0, 0, Mathf.Atan2(directionToPlayer.y, directionToPlayer.x)*Mathf.Rad2Deg);
		nextQuaternionSet = true;
	}
	
	public void OnCoinDetect()
	{
		Vector3 directionToCoin = gs.coin.transform.position - transform.position;
		nextQuaternion = Quaternion.Euler(0, 0, Mathf.Atan2(directionToCoin.y, directionToCoin.x)*Mathf.Rad2Deg);
		nextQuaternionSet = true;
	}
}
