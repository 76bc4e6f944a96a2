// Unity's part: the game's scenes and prefabs, which live in Unity's editor, built in code from the scripts of src/.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public static void register()
	{
		// Each entry is a builder that Engine.load runs after destroying the old scene's objects,
		// so every load makes fresh prefabs; the menu is a single object.
		Engine.scenes["menu"] = () => new GameObject("Menu").AddComponent<MainMenu>();
		Engine.scenes["mapGenTest"] = () => level(1, guard());
		Engine.scenes["level02"] = () => level(2, turningGuard());
		// Level 3 has no patrolling enemy; level() gives it the boss instead.
		Engine.scenes["level03"] = () => level(3, null);
		Engine.scenes["ending"] = ending;
	}

	// a blank sprite of size pixels a side
	static Sprite blank(int size)
	{
		return Sprite.Create(new Texture2D(size, size), new Rect(0f, 0f, size, size), new Vector2(0.5f, 0.5f));
	}

	/// <summary>
	/// The common body of the player, guards and boss: a sprite of size pixels, a Rigidbody2D with
	/// that drag, a BoxCollider2D and Health with maxHP.
	/// </summary>
	static GameObject body(string name, int size, float drag, int maxHP)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<SpriteRenderer>().sprite = blank(size);
		go.AddComponent<Rigidbody2D>().drag = drag;
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<Health>().maxHP = maxHP;
		return go;
	}

	/// <summary>
	/// WeaponFactory keeps parallel lists, entry i of each describing weapon i, so all of them must
	/// exist before addWeapon appends. Every armed object starts with one bullet: damage 1,
	/// lifetime 1.5, speed 4, cooldown 0.5.
	/// </summary>
	static WeaponFactory arm(GameObject go)
	{
		WeaponFactory f = go.AddComponent<WeaponFactory>();
		f.fireCooldownTime = new List<float>();
		f.optionalWeaponPrefab = new List<GameObject>();
		f.weaponType = new List<Weapons.Type>();
		f.weaponDamage = new List<int>();
		f.weaponDisappearOnHit = new List<bool>();
		f.weaponLifetime = new List<float>();
		f.weaponSpeed = new List<float>();
		f.offset = new List<Vector2>();
		f.sprite = new List<Sprite>();
		f.colliderType = new List<string>();
		return addWeapon(f, Weapons.Type.bullet, 1, 1.5f, 4f, 0.5f, null);
	}

	/// <summary>
	/// Counts up numberOfWeapons and appends one entry to every list, keeping them the same length;
	/// the boss ends with three weapons, at indexes 0 to 2.
	/// </summary>
	static WeaponFactory addWeapon(WeaponFactory f, Weapons.Type type, int damage, float lifetime, float speed, float cooldown, GameObject prefab)
	{
		f.numberOfWeapons++;
		f.weaponType.Add(type);
		f.weaponDamage.Add(damage);
		f.weaponDisappearOnHit.Add(true);
		f.weaponLifetime.Add(lifetime);
		f.weaponSpeed.Add(speed);
		f.fireCooldownTime.Add(cooldown);
		f.optionalWeaponPrefab.Add(prefab);
		f.offset.Add(new Vector2());
		f.sprite.Add(blank(8));
		f.colliderType.Add("BoxCollider2D");
		return f;
	}

	// a flying projectile prefab: the rocket's particles, and the rocket (it flies on through what it hits, then bursts)
	static GameObject projectile(Weapons.Type type, int damage, float lifetime, float speed, GameObject particle)
	{
		GameObject go = new GameObject(type.ToString());
		go.AddComponent<SpriteRenderer>().sprite = blank(8);
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		Weapons w = go.AddComponent<Weapons>();
		w.type = type;
		w.damage = damage;
		w.lifetime = lifetime;
		w.speed = speed;
		w.particle = particle;
		// The boss's rocket gets the inner bullet as its particle, so it keeps flying; that bullet
		// has no particle and vanishes on hit.
		w.disappearOnHit = particle == null;
		// Engine.prefab drops it from Engine.objects, so frames give it no Start or Update and
		// show does not list it.
		return Engine.prefab(go);
	}

	static GameObject player()
	{
		GameObject coin = new GameObject("Coin");
		coin.AddComponent<SpriteRenderer>().sprite = blank(8);
		coin.AddComponent<Rigidbody2D>();
		coin.AddComponent<CoinThrown>();
		GameObject go = body("Player", 24, 0f, 10);
		go.tag = "Player";
		go.AddComponent<Animator>();
		PlayerControl control = go.AddComponent<PlayerControl>();
		control.speed = 2f;
		control.coinPrefab = Engine.prefab(coin);
		// arm returns the factory, and the player's single bullet does 3 damage instead of 1.
		arm(go).weaponDamage[0] = 3;
		return Engine.prefab(go);
	}

	// a guard's light: a child that turns on its own
	static GameObject light(GameObject guard)
	{
		GameObject go = new GameObject("light");
		// Parented, so Engine.prefab on the guard, which walks the children, takes the light out
		// of the scene too.
		go.transform.parent = guard.transform;
		go.AddComponent<LightBase>();
		go.AddComponent<Light>();
		go.AddComponent<AILightDetectColor>();
		return go;
	}

	// mapGenTest's guard: walks by force, looks through its light
	static GameObject guard()
	{
		GameObject go = body("Guard", 24, 90f, 4);
		go.AddComponent<Animator>();
		go.AddComponent<WaypointPather>();
		go.AddComponent<AIPatrol>();
		go.AddComponent<AIfollowOnDetect>();
		go.AddComponent<AIFireOnDetect>();
		arm(go);
		// Here the detector sits on the light child with isChildDetector set; the turning guard
		// carries its AIdetect on its own object.
		light(go).AddComponent<AIdetect>().isChildDetector = true;
		return Engine.prefab(go);
	}

	// level02's guard: turns to its motion
	static GameObject turningGuard()
	{
		GameObject go = body("Guard", 24, 10f, 4);
		go.AddComponent<WaypointPather>();
		go.AddComponent<AIPatrol>().speed = 90f;
		go.AddComponent<RotateToMovement>().enableOnDetected = false;
		go.AddComponent<AIdetect>();
		go.AddComponent<AIFireOnDetect>();
		arm(go);
		light(go);
		return Engine.prefab(go);
	}

	static GameObject boss()
	{
		GameObject go = body("Boss", 48, 10f, 10);
		go.GetComponent<Health>().destroyOnDeath = false;
		go.AddComponent<AIBoss01>();
		go.AddComponent<BossMusic>();
		WeaponFactory f = arm(go);
		// Weapon 0 becomes a sword that lives 0.2 s, offset 0.3 upward; a bullet with cooldown 0.6
		// and a rocket with cooldown 2 are then added as weapons 1 and 2.
		f.weaponType[0] = Weapons.Type.sword;
		f.weaponLifetime[0] = 0.2f;
		f.offset[0] = new Vector2(0f, 0.3f);
		addWeapon(f, Weapons.Type.bullet, 1, 1.5f, 4f, 0.6f, null);
		// The rocket prefab nests a bullet prefab (damage 1, lifetime 0.5, speed 4) as its
		// particle.
		addWeapon(f, Weapons.Type.rocket, 3, 1f, 3f, 2f, projectile(Weapons.Type.rocket, 3, 1f, 3f, projectile(Weapons.Type.bullet, 1, 0.5f, 4f, null)));
		return Engine.prefab(go);
	}

	static AudioSource camera(string music, bool loop)
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		// ScreenToWorldPoint maps the screen's centre to this x and y.
		go.transform.position = new Vector3(0f, 0f, -10f);
		go.AddComponent<Camera>();
		AudioSource audio = go.AddComponent<AudioSource>();
		// Resources.Load gives null when no sound file of that name is found; a source with no
		// clip never reports playing, so show then lists no music.
		audio.clip = (AudioClip)Resources.Load(music, typeof(AudioClip));
		audio.loop = loop;
		// A looping source plays for ever; the ending's non-looping music stops counting as
		// playing after the clip's length.
		audio.Play();
		return audio;
	}

	// LevelLoader first, so that the player is there when the others start
	static void level(int number, GameObject patrollingEnemy)
	{
		LevelLoader loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
		loader.level = number;
		loader.player = player();
		loader.patrollingEnemy = patrollingEnemy;
		loader.boss = number == 3 ? boss() : null;
		camera("Music/Level", true).gameObject.AddComponent<FollowEntity>().isCamera = true;
		GameObject hud = new GameObject("HUD");
		hud.AddComponent<HealthGui>();
		hud.AddComponent<PauseMenu>();
		GameObject circle = new GameObject("SoundCircle");
		circle.AddComponent<SpriteRenderer>();
		circle.AddComponent<SoundCircle>();
		circle.AddComponent<FollowEntity>().setTargetAsParent = true;
		new GameObject("Exit").AddComponent<ObjectiveScene>().objective = "x";
		if(number == 1)
		{
			GameObject lamp = new GameObject("Lamp");
			lamp.transform.position = new Vector3(0.96f, -0.96f, 0f);
			lamp.AddComponent<SpriteRenderer>().sprite = blank(16);
			lamp.AddComponent<Flicker>();
		}
		if(number == 2)
		{
			GameObject turret = new GameObject("Turret");
			// Level 2's fixed turret is armed like a guard but has no body, collider or Health.
			turret.transform.position = new Vector3(2.56f, -1.44f, 0f);
			turret.AddComponent<AIdetect>();
			turret.AddComponent<AIscanRotate>();
			turret.AddComponent<Light>();
			turret.AddComponent<AILightDetectColor>();
			turret.AddComponent<AIFireOnDetect>();
			arm(turret);
		}
	}

	/// <summary>
	/// The ending has no player, HUD or LevelLoader; its camera follows nothing and does not loop
	/// its music.
	/// </summary>
	static void ending()
	{
		camera("Music/Ending", false);
		GameObject scientist = new GameObject("Scientist");
		scientist.AddComponent<SpriteRenderer>();
		ScientistAnimator frames = scientist.AddComponent<ScientistAnimator>();
		frames.sprites = new Sprite[] { blank(16), blank(16), blank(16), blank(16) };
		frames.framesPerSecond = 4f;
		ScientistController walk = scientist.AddComponent<ScientistController>();
		walk.moveSpeed = 1f;
		walk.turnSpeed = 2f;
		GameObject car = new GameObject("Car");
		car.transform.position = new Vector3(-2f, -1f, 0f);
		car.AddComponent<SpriteRenderer>();
		CarAnimator wheels = car.AddComponent<CarAnimator>();
		wheels.sprites = new Sprite[] { blank(32), blank(32) };
		wheels.framesPerSecond = 8f;
		CarController drive = car.AddComponent<CarController>();
		drive.moveSpeed = 2f;
		drive.turnSpeed = 2f;
	}
}
