using UnityEngine;

/**
 * Companion script for scientist kid at the end of the game.
 * After a delay he walks to the right.
 * Returns to menu when Fire1 is pressed or the music has stopped.
 */
public class ScientistController : MonoBehaviour {
	public float moveSpeed;
	private Vector3 moveDirection;
	public float turnSpeed;
	private bool move;
	private float timer = 26f;
	private AudioSource audioSource;
	
	// Use this for initialization
	void Start () {
		moveDirection = Vector3.right;
		audioSource = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 currentPosition = transform.position;

		if(Input.GetButton("Fire1") || !audioSource.isPlaying)
		{
			Application.LoadLevel("menu");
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
		
			transform.position = Vector3.Lerp(currentPosition, targetDirection, Time.deltaTime);
	
		
			float deg = Mathf.Atan2 (moveDirection.y, moveDirection.x)*Mathf.Rad2Deg;
		
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, deg), turnSpeed*Time.deltaTime);
		}
	}
}
