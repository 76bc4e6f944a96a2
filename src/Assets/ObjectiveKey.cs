/*
 * Registers a named bool objective in GameState and sets it true when any collider enters this
 * trigger, then optionally destroys the key.
 */
using UnityEngine;

public class ObjectiveKey : MonoBehaviour
{
	public string objective = "key";
	public bool destroyOnEnter = true;
	private GameState gs;

	private GameObject keySFXObject;
	private AudioSource keyAudioSource;
	private DestroyOnSFXEnd destroyOnSFXEnd;

	private void Start()
	{
		gs = GameState.Instance;
		gs.createBoolObjective(objective);

		// The sound sits on its own object at the key's position, so it can keep playing after the
		// key is destroyed; OnDestroy starts it.
		keySFXObject = new GameObject();
		keySFXObject.transform.position = transform.position;
		keyAudioSource = keySFXObject.AddComponent<AudioSource>();
		keyAudioSource.clip = (AudioClip)Resources.Load("SFX/KeyGet", typeof(AudioClip));
		keyAudioSource.loop = false;
		destroyOnSFXEnd = keySFXObject.AddComponent<DestroyOnSFXEnd>();
	}

	private void Update()
	{

	}

	//if something enters this trigger, set the bool objective to true
	private void OnTriggerEnter2D(Collider2D other)
	{
		gs.setBoolObjective(objective, true);
		if(destroyOnEnter)
		{
			Destroy(gameObject);
		}
 	}

	public void OnDestroy()
	{
		keyAudioSource.Play();
		destroyOnSFXEnd.playToggled = true;
	}
}
