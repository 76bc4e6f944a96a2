using UnityEngine;

/**
 * Changes color of light of an AI based off if it is detecting the player
 * red - is detecting player
 * white - not detecting player
 * yellow - heard player with the ear
 */
public class AILightDetectColor : MonoBehaviour {

	private Light light;
	private bool detected;
	private bool soundDetected;
	
	// Use this for initialization
	void Start () {
		light = GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update () {
		if(detected && light.color != Color.red)
		{
			light.color = Color.red;
		}else if(!soundDetected && !detected && light.color != Color.white)
		{
			light.color = Color.white;
		}else if(!detected && soundDetected && light.color != Color.yellow)
		{
			light.color = Color.yellow;
		}
	}
	
	public void OnDetect()
	{
		detected = true;
	}
	public void OnUnDetect()
	{
		detected = false;
	}
	public void OnSoundDetect()
	{
		soundDetected = true;
	}
	public void OnSoundUnDetect()
	{
		soundDetected = false;
	}
}
