/*
 * Draws a red bar whose width follows the player's remaining HP, taken from the Health component
 * of the object GameState holds as the player.
 */
using UnityEngine;

public class HealthGui : MonoBehaviour
{
	private GameState gs;
	private Health health;
	private Sprite rpixel;
	private Rect healthBar;
	public bool center = true;
	private float ratio = 1f;

	private void Start()
	{
		gs = GameState.Instance;
		rpixel = (Sprite)Resources.Load("redPixel", typeof(Sprite));

		if(center)
		{
			healthBar = new Rect(Screen.width / 2f - ratio * 80f / 2f + 10f, Screen.height / 2f + 35f, ratio * 60f, 4f);
		}
		else
		{
			healthBar = new Rect(20f, Screen.height - 20, ratio * 60f, 4f);
		}
	}

	private void Update()
	{
		// The player registers itself in its own Start, which may run after this one, so the
		// lookup is retried each frame until it succeeds.
		if(health == null)
		{
			if(gs.Player != null)
			{
				health = gs.Player.GetComponent<Health>();
			}
		}
		else if(health.isDead)
		{
			ratio = 0;
		}
		else
		{
			// Casting before dividing keeps the fraction; 5 of 10 HP gives 0.5 and a 30-pixel bar.
			ratio = (float)health.HP / health.maxHP;
		}

		healthBar.width = ratio * 60f;

		if(center)
		{
			healthBar.center = new Vector2(Screen.width / 2f, Screen.height / 2f + 35f);
		}

	}

	public void OnGUI()
	{
		if(rpixel != null)
			GUI.DrawTexture(healthBar, rpixel.texture);
		else
			Debug.Log("wpixel is null!");
	}
}
