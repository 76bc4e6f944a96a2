using UnityEngine;

/**
 * Each frame lowers the sprite's opacity to onFlickerOpacity with a chance of flickerPercentage,
 * otherwise shows it fully opaque.
 */
public class Flicker : MonoBehaviour {
	
	private SpriteRenderer sr;
	public float flickerPercentage = 0.5f;
	public float onFlickerOpacity = 0.2f;
	
	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		sr.color = new Color(1,1,1,1);

		if(Random.value <= flickerPercentage)
		{
			sr.color = new Color(1,1,1,onFlickerOpacity);
		}
	}
}
