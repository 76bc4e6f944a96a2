/*
 * While the AIdetect on this object or a child reports Detected, drives it toward the tagged
 * target, by velocity or, with an Animator, by force at 40 times speed, and turns any LightBase
 * toward it.
 */
using UnityEngine;

/**
 * Sets AI to follow player if detects
 */
public class AIfollowOnDetect : MonoBehaviour {
	public string targetTag = "Player";
	public float speed = 4f;
	
	AIdetect aidetect;

	GameObject target;
	Animator animator;
	LightBase lightBase;
	
	
	
	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag(targetTag);
		aidetect = GetComponent<AIdetect>();
		if(aidetect == null)
		{
			aidetect = GetComponentInChildren<AIdetect>();
		}
		animator = GetComponent<Animator>();
		lightBase = GetComponentInChildren<LightBase>();
	}
	
	// Update is called once per frame
	void Update () {
		if(aidetect.Detected)
		{
			Vector2 d = target.transform.position - transform.position;
			
			// No push within 0.5 units; the light still turns.
			if(d.magnitude > 0.5f)
			{
				if(animator==null)
				{
					rigidbody2D.velocity = d.normalized * speed;
				}else{
					rigidbody2D.AddForce(d.normalized*speed*40);
				}
			}
			
			if(lightBase!=null)
			{
				float rotation = Mathf.Atan2(d.y, d.x)*Mathf.Rad2Deg;
				lightBase.transform.rotation = Quaternion.Lerp(lightBase.transform.rotation, Quaternion.Euler(0, 0, rotation), 0.1f);
			}
		}
	}
}
