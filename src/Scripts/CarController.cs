/*
 * After a 26-second countdown, the object glides along its heading and turns to face it; holding
 * Fire1 aims the heading at the mouse.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	public float moveSpeed;
	private Vector3 moveDirection;
	public float turnSpeed;
	private bool move;
	private float timer = 26f;
	
	// Use this for initialization
	void Start () {
		moveDirection = Vector3.right;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 currentPosition = transform.position;
		
		if(Input.GetButton("Fire1"))
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			moveDirection =  mousePos - currentPosition;
			// Zeroing z keeps the heading in the 2D plane before normalizing.
			moveDirection.z = 0;
			moveDirection.Normalize();
		}
		
		if(timer > 0)
		{
			timer -= Time.deltaTime;
		}
		if(timer <= 0)
		{
			move = true;
		}
		if(move)
		{
			Vector3 targetDirection = moveDirection * moveSpeed + currentPosition;
		
			// Lerping toward a point moveSpeed ahead by deltaTime gives about moveSpeed units per
			// second, e.g. 5 × 0.02 = 0.1 units per frame.
			transform.position = Vector3.Lerp(currentPosition, targetDirection, Time.deltaTime);
	
		
			float deg = Mathf.Atan2 (moveDirection.y, moveDirection.x)*Mathf.Rad2Deg;
		
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, deg), turnSpeed*Time.deltaTime);
		}
	}
}
