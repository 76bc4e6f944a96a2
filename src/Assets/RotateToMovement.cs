/*
 * Turns the object toward its velocity, easing 20% of the way each frame, once it moves faster
 * than velocityCutoff and, when enableOnDetected is set, only while AIdetect reports detection.
 */
using UnityEngine;

public class RotateToMovement : MonoBehaviour
{
	public bool disable = false;
	public float velocityCutoff = 0.1f;
	public bool enableOnDetected = true;
	private AIdetect aidetect;

	private void Start()
	{
		aidetect = GetComponent<AIdetect>();
	}

	private void Update()
	{
		if(!disable)
		{
			if(rigidbody2D.velocity.magnitude > velocityCutoff)
			{
				if(!enableOnDetected || aidetect.Detected)
				{
					float angle = Mathf.Atan2(rigidbody2D.velocity.y, rigidbody2D.velocity.x);
					Quaternion targetRotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.forward);
					transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.2f); // this 0.2f value we can adjust
				}
			}
		}
	}
}
