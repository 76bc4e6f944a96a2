using UnityEngine;

public class DestroyOnSFXEnd : MonoBehaviour {
	public bool playToggled = false;
	private AudioSource audioSource;
	
	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(playToggled && !audioSource.isPlaying)
		{
			GameObject.Destroy(gameObject);
		}
	}
}
