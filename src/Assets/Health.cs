using UnityEngine;

public class Health : MonoBehaviour
{
	//hp value
	public int maxHP = 10;

	//when regenTime reaches 0, hp is incremented by regenAmount
	//regenTime is reset to regenResetTime
	public bool regen;
	private float regenResetTime;
	public bool destroyOnDeath = true;
	public float hitCooldownTime = 0.7f;
	public float regenTime = 4f;
	public int regenAmount = 1;
	private float hitTime;
	private int hp;
	private bool deathTriggered;
	public bool invulnerable;
	public bool flickerWhenInvulnerable = true;
	public float flickerIntervalTime = 0.25f;
	public float flickerOpacity = 0.2f;
	private float flickerTime;
	private SpriteRenderer sr;
	private AudioSource audioSource;

	//Public hp
	public int HP
	{
		get
		{
			return this.hp;
		}
	}

	//True if dead, false if alive
	public bool isDead
	{
		get
		{
			return hp <= 0;
		}
	}

	//True if hitTime > 0 or invulnerable, false otherwise
	public bool isInvulnerable
	{
		get
		{
			if(hitTime > 0f || invulnerable)
				return true;
			
			return false;
		}
	}

	void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		hp = maxHP;

		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = (AudioClip)Resources.Load("Sound/hitsound", typeof(AudioClip));
		audioSource.playOnAwake = false;
		audioSource.loop = false;
		regenResetTime = regenTime;
	}

	void Update()
	{
		//count down timers
		if(hitTime != 0f)
		{
			hitTime -= Time.deltaTime;

			if(hitTime < 0f)
				hitTime = 0f;
		}

		//resolve flickering when hit or when invulnerable
		if(flickerTime != 0f)
		{
			flickerTime -= Time.deltaTime;
			if(flickerTime < 0f)
			{
				flickerTime = 0f;

				sr.color = Color.white;
				renderer.material.color = Color.white;
			}
		}
		else if(isInvulnerable && flickerWhenInvulnerable)
		{
			sr.color = new Color(1f,1f,1f, flickerOpacity);
			renderer.material.color = new Color(1f,1f,1f,flickerOpacity);
			flickerTime = flickerIntervalTime;
		}

		if(regen)
		{
			regenTime -= Time.deltaTime;
			if(regenTime < 0f)
			{
				regenTime = regenResetTime;
				heal(regenAmount);
			}
		}
	}

	public void heal(int health)
	{
		if(isDead)
			return;

		hp += health;
		if(hp > maxHP)
			hp = maxHP;
	}

	//If we are not invulnerable, deal damage
	//if we die, cap at 0 and trigger OnDeath if we havent already
	//if we didnt die, trigger OnHurt
	//if destroyOnDeath, destroy
	public void damage(int dmg)
	{
		if(isInvulnerable)
			return;

		audioSource.Play();

		hitTime = hitCooldownTime;
		hp -= dmg;

		if(isDead)
		{
			hp = 0;
			if(!deathTriggered)
			{
				deathTriggered = true;
				BroadcastMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
			}

			if(destroyOnDeath)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			BroadcastMessage("OnHurt", SendMessageOptions.DontRequireReceiver);
		}
	}

	//if we are at 0 hp, restore us to maxHealth
	//also setting deathTriggered false so that we can die again
	public void revive(int maxHealth)
	{
		if(!isDead)
			return;

		deathTriggered = false;

		maxHP = maxHealth;
		hp = maxHP;
	}
}
