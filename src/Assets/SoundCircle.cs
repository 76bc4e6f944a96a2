/*
 * Shows GameState's player sound level as a sprite: one image from 1.8 up, another from 0.82, and
 * fully transparent below that.
 */
using UnityEngine;

public class SoundCircle : MonoBehaviour
{
	private SpriteRenderer sr;
	private GameState gs;
	private Sprite s82, s300;
	public float psound;

	private void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		gs = GameState.Instance;

		s82 = (Sprite)Resources.Load("sound_082", typeof(Sprite));
		s300 = (Sprite)Resources.Load("sound_300", typeof(Sprite));
	}

	private void Update()
	{
		// Color is reset to opaque white each frame, so a hidden circle reappears once the sound
		// rises.
		sr.color = Color.white;
		
		psound = gs.playerSound;
		if(gs.playerSound >= 1.8f)
		{
			sr.sprite = s300;
		}
		else if(gs.playerSound >= 0.82f)
			sr.sprite = s82;
		else
		{
			sr.color = new Color(1f, 1f, 1f, 0f);
		}
	}
}
