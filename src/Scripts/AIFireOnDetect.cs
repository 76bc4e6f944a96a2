using UnityEngine;

/**
 * Fires if detects something
 */
public class AIFireOnDetect : MonoBehaviour {
	private AIdetect aidetect;
	
	// Use this for initialization
	void Start () {
		aidetect = GetComponent<AIdetect>();
		if(aidetect == null)
		{
			aidetect = GetComponentInChildren<AIdetect>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(aidetect.Detected)
		{
			SendMessage("createProjectile",0, SendMessageOptions.RequireReceiver);
		}
	}
}
