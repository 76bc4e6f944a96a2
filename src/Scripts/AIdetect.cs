/*
 * Decides each frame whether this AI hears and sees its target, and broadcasts OnDetect,
 * OnUnDetect, OnSoundDetect and OnSoundUnDetect only when a state changes. Hearing comes from the
 * player being within gs.playerSound, a landed coin nearby, sight, or OnHurt, and lasts
 * soundDetTime after the last trigger. Sight needs an unblocked ray, distance within maxDistance
 * and an angle within fov of this object's facing.
 */
using UnityEngine;

/**
 * To detect player, just logic
 */
public class AIdetect : MonoBehaviour {

	public const float soundDetTime = 4f;
	const float coinDetectRadius = 3f;
	
	public GameObject target;
	public bool lineOfSight;
	public bool isChildDetector;
	public float fov = 45f; 
	public float maxDistance = 7f;
	
	private bool detected;
	private bool soundDetected;
	private float soundTime;
	
	private GameObject player;
	
	
	private bool coinDetected;
	private GameState gs;
	
	public bool Detected
	{
		get{
			return detected;
		}
	}
	
	public bool SoundDetected
	{
		get{
			return soundDetected;
		}
	}
	// Use this for initialization
	void Start () {
		gs = GameState.Instance;
		if(target == null)
		{
			player = gs.Player;
			target = player;
		}else{
			player = target;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// With no target every state is cleared, and the target is rebound to gs.Player once it
		// exists.
		if(player==null)
		{
			if(gs.Player!=null)
			{
				player = gs.Player;
				target = player;
			}
				
			lineOfSight = false;
			if(detected)
			{
				BroadcastMessage("OnUnDetect");
			}
			detected = false;
			if(soundDetected)
			{
				BroadcastMessage("OnSoundUnDetect");
			}
			soundDetected  = false;
			soundTime = 0;
			return;
		}
	
		Vector2 source;
		if(isChildDetector)
		{
			// A child detector measures from its parent's position and ignores the parent's
			// collider, but still uses its own rotation as forward.
			source = transform.parent.position;
		}else{
			source = transform.position;
		}
			
		Vector2 detectLocation = player.transform.position;
		
		Vector2 direction = detectLocation - source;
		
		//player's sound
		if(direction.magnitude <= gs.playerSound)
		{
			if(!soundDetected)
			{
				BroadcastMessage("OnSoundDetect");
			}
			soundDetected = true;
			soundTime = soundDetTime;
		}else if(gs.coin != null && !gs.coin.GetComponent<CoinThrown>().isInAir && (gs.coin.transform.position - transform.position).magnitude < coinDetectRadius){
			//a lying coin near enough
			if(!soundDetected)
			{
				BroadcastMessage("OnSoundDetect");
				// Sent only on the first hearing, so a coin landing while already alert does not
				// turn the guard.
				SendMessageUpwards("OnCoinDetect");
			}
			soundDetected = true;
			soundTime = soundDetTime;
		}else{
			// The countdown pauses while seen, so hearing ends 4 s after both sight and noise
			// stop.
			if(soundTime != 0 && !detected)
			{
				soundTime -= Time.deltaTime;
				if(soundTime <= 0)
				{
					soundTime = 0;
					BroadcastMessage("OnSoundUnDetect");
					soundDetected = false;
				}
			}
		}
		
		float rotation = Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg;

		RaycastHit2D[] hits = Physics2D.RaycastAll(source,direction.normalized);
		
		// The first hit that is not this collider, a projectile or the parent's collider decides
		// line of sight; with no such hit the previous value stays.
		foreach(RaycastHit2D hit in hits)
		{
			if(collider2D!=null && collider2D.Equals(hit.collider) || hit.collider.gameObject.name.Equals("projectile") || 
				(isChildDetector && transform.parent.gameObject.collider2D.Equals(hit.collider)))
			{
				continue;
			}
			
			if(hit.collider.gameObject.tag.Equals("Player"))
			{
				lineOfSight = true;
				break;
			}else{
				lineOfSight = false;
				break;
			}
		}
		
		// Checked after hearing, so sound still works beyond maxDistance.
		if(direction.magnitude > maxDistance)
		{
			if(detected)
			{
				BroadcastMessage("OnUnDetect");
			}
			detected = false;
			
			return;
		}
		
		if(rotation <0)
		{
			rotation += 360;
		}
		
		float forwardRotationComp = transform.rotation.eulerAngles.z;
		float offBy = Mathf.Abs(forwardRotationComp - rotation);
		
		// Both tests handle wraparound: facing 350 with the target at 10 gives offBy 340, which is
		// at least 315, so it counts with fov 45.
		if(lineOfSight &&(offBy <= fov || offBy >= 360 - fov))
		{
			if(!detected)
			{
				BroadcastMessage("OnDetect");
			}
			
			detected = true;
				
			if(!soundDetected)
			{
				BroadcastMessage("OnSoundDetect");
			}
			
			soundDetected = true;
			soundTime = soundDetTime;
		}else{
			if(detected)
			{
				BroadcastMessage("OnUnDetect");
			}
			
			detected = false;
		}
	}
	
	public void OnHurt()
	{
		if(!soundDetected)
		{
			BroadcastMessage("OnSoundDetect");
		}
		soundDetected = true;
		soundTime = soundDetTime;
	}
}
