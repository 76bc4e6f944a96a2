/*
 * Keeps this object on a tagged target found once in Start: either snapped to its x and y and
 * parented to it, or moved toward its x and y each frame, with a camera kept 10 units behind it in
 * z.
 */
using UnityEngine;

public class FollowEntity : MonoBehaviour {

	public string targetEntityTag = "Player";
	public bool smoothFollow = true;
	public float smoothness = 8f;
	public bool setTargetAsParent;
	public bool isCamera;
	
	Transform targetT;
	
	// Use this for initialization
	void Start () {
		targetT = GameObject.FindGameObjectWithTag(targetEntityTag).GetComponent<Transform>();
		
		if(setTargetAsParent)
		{
			Vector3 newPos = transform.position;
			newPos.x = targetT.position.x;
			newPos.y = targetT.position.y;
			transform.position = newPos;
			transform.parent = targetT;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(targetT == null)
		{
			// Rebinds to GameState's player once the old target is destroyed.
			targetT = GameState.Instance.Player.transform;
		}
		
		
		if(!setTargetAsParent)
		{
			//move towards the position of the target
			
			if(smoothFollow){
				// Covers 1/smoothness of the gap per frame: a gap of 8 with smoothness 8 moves 1,
				// then 0.875.
				transform.position = new Vector3((targetT.position.x - (transform.position.x))/smoothness + transform.position.x, (targetT.position.y - (transform.position.y))/smoothness + transform.position.y, transform.position.z);
			}else{
				transform.position = new Vector3(targetT.position.x, targetT.position.y, transform.position.z);
			}
			
			if(isCamera){
				transform.position = new Vector3(transform.position.x, transform.position.y, targetT.position.z - 10);
			}
		}
	}
}
