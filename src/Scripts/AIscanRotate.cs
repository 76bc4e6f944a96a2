/*
 * Rotates the object back and forth about z while not disabled and, if disableOnDetect is set,
 * while AIdetect reports nothing.
 */
using UnityEngine;

/**
 * scan back and forth while patrolling
 */
public class AIscanRotate : MonoBehaviour {
	public float angleScanAmount = 179;
	public float speed = 100f;
	public bool disable;
	public bool disableOnDetect = true;
	
	public float state = 0.5f;
	
	
	bool reverse = false;
	AIdetect aidetect;
	float angleRotated;
	
	// Use this for initialization
	void Start () {
		aidetect = GetComponent<AIdetect>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!disable && (!disableOnDetect || !aidetect.Detected))
		{
			float direction;
			if(reverse)
			{
				direction = -speed * Time.deltaTime;
			}else{
				direction = speed * Time.deltaTime;
			}
			
			
			transform.Rotate(0,0,direction);
			
			angleRotated += direction;
			
			// At the default 179, the sweep reverses past 89.5 degrees either side of where it
			// began.
			if(angleRotated > angleScanAmount/2f)
			{
				reverse = true;
			}else if(-angleRotated > angleScanAmount/2f)
			{
				reverse = false;
			}
			
		}else{
			// Pausing recentres the sweep on the current heading and picks a random first
			// direction.
			angleRotated = 0;
			reverse = Random.value >= 0.5f;
		}
	}
}
