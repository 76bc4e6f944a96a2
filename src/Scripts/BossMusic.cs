using UnityEngine;

/**
 * Swaps the music of the game world to boss music when the boss is activated
 */
public class BossMusic : MonoBehaviour {
	const float startRadius = 8f;
	
	AudioSource audioSource; //main camera

	bool toggled;
	
	AudioClip levelMusic;	//world music
	AudioClip bossMusic;	//boss music
	
	GameState gs;
	
	// Use this for initialization
	void Start () {
		gs = GameState.Instance;
	
		audioSource = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
		levelMusic = audioSource.clip;
		bossMusic = (AudioClip)Resources.Load("Music/DontStop", typeof(AudioClip));
	}
	
	// Update is called once per frame
	void Update () {		
	}
	
	public void OnDestroy()
	{
		audioSource.Stop ();
		audioSource.clip = levelMusic;
		
		audioSource.Play();
	}
	
	public void BossActivated()
	{
		if(!toggled)
		{
			toggled = true;
			
			audioSource.Stop ();
			audioSource.clip = bossMusic;
			
			audioSource.Play();
		}
	}
}
