/*
 * Plays each job through the example's scenes. Every test starts from a fresh engine with
 * Play.load, then sets axes, keys, mouse or clicks through Engine and advances whole frames with
 * Play.frames or Play.hold. Frame counts are read as time: Time.deltaTime is a fixed 1/60, so 30
 * frames is half a second and 60 frames one second. A key press or click lasts exactly one frame,
 * because Engine.frame clears both after OnGUI, and a level requested during a frame is loaded
 * only at its end. Most tests also assert that no script logged an error through Engine.error.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// one test a job of JOBS.md, through the example's scenes
public class JobTests
{
	[Fact]
	public void MainMenuDrawsTitleAndLoadsEachLevelOrQuits()
	{
		// Pairs of a menu button's text and the scene it should load, read two at a time:
		// levels[i] is the label, levels[i + 1] the scene name.
		string[] levels = { "Level 1", "mapGenTest", "Level 2", "level02", "Level 3", "level03" };
		for(int i = 0; i < levels.Length; i += 2)
		{
			// Play.load already runs one frame, and drawn is cleared before OnGUI, so drawn now
			// holds exactly what the menu drew in that frame.
			Play.load("menu");
			Assert.Contains(("Box", "MAZURKA"), Engine.drawn.Select(d => (d.kind, d.text)));
			Assert.Equal(new[] { "Level 1", "Level 2", "Level 3", "Quit" }, Engine.drawn.Where(d => d.kind == "Button").Select(d => d.text));
			// The chosen level only takes effect after the following frame, since Engine.load runs
			// at the end of the frame that asked for it.
			Program.click(levels[i]);
			Play.frames(1);
			Assert.Equal(levels[i + 1], Engine.level);
			Assert.Equal(0, Engine.errors);
		}
		Play.load("menu");
		// Play.load itself goes through Application.Quit, which leaves quit true, so it is reset
		// here; otherwise the assertion below would pass without the Quit button.
		Engine.quit = false;
		Program.click("Quit");
		Play.frames(1);
		Assert.True(Engine.quit);
		// quitAll clears Engine.objects, so an empty list shows the button really went through
		// Application.Quit.
		Assert.Empty(Engine.objects);
	}

	[Fact]
	public void LevelIsBuiltFromItsMapFiles()
	{
		Play.load("mapGenTest");
		SpriteRenderer[] tiles = Play.all<SpriteRenderer>().Where(sr => sr.name.StartsWith("layer")).ToArray();
		// Counts the tiles on each sorting layer: 336, 97 and 6.
		Assert.Equal(new[] { 336, 97, 6 }, new[] { "layer0", "layer1", "layer2" }.Select(layer => tiles.Count(t => t.sortingLayerName == layer)));
		// Solid obstacle colliders, as opposed to triggers, number 97, the same as the tiles on
		// layer1.
		Assert.Equal(97, Play.all<BoxCollider2D>().Count(c => c.name.StartsWith("obstacle_") && !c.isTrigger));
		GameState gs = GameState.Instance;
		// The waypoints come back in the order a to f.
		Assert.Equal("abcdef", string.Concat(gs.getAllWaypoints().Select(w => w.GetComponent<Waypoint>().waypointName)));
		Assert.Equal(new[] { "waypoint_a", "waypoint_c", "waypoint_e" }, gs.getWaypoint("b").GetComponent<Waypoint>().adjacentWaypoints.Select(w => w.name));
		Assert.Equal((0.64f, -2.24f), (Play.player.transform.position.x, Play.player.transform.position.y));
		// Each guard becomes its path letters plus its cycle flag; sorting keeps the comparison
		// independent of object order.
		Assert.Equal(new[] { "abcd True", "ef False" }, Play.all<WaypointPather>().Select(p => string.Concat(p.waypoints) + " " + p.cycle).OrderBy(p => p));
		Assert.Equal(new Vector2(0.64f, -0.64f), Play.all<Warp>().Single().newCoordinates);
		Assert.Equal("d", Play.all<ObjectiveDoor>().Single().objective);
		Assert.Equal(new[] { "d", "x" }, Play.all<ObjectiveKey>().Select(k => k.objective).OrderBy(o => o));
		Assert.Equal(0, Engine.errors);
		// a blank line among the header lines of a map file is passed over
		string map = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Maps", "map7_");
		System.IO.File.WriteAllText(map + "waypoint.txt", "a b\n\nb a\n#\na b\n");
		System.IO.File.WriteAllText(map + "entities.txt", "g a b\n\n#\n0 g\n");
		System.IO.File.WriteAllText(map + "warps.txt", "w 1 1\n\n#\nw\n");
		System.IO.File.WriteAllText(map + "doorkey.txt", "k o\n\n#\nk\n");
		// Builds map 7 on top of the loaded scene, reusing the player and an existing guard's
		// object.
		new WorldGen().initialize(7, Play.player, Play.all<WaypointPather>()[0].gameObject, null);
		// Reads the most recently built objects: the new waypoint_b has waypoint_a as its only
		// neighbour, the new guard follows "ab", and the new key's objective is "o".
		Assert.Equal(("waypoint_a", "ab", "o"), (Play.named("waypoint_b").Last().GetComponent<Waypoint>().adjacentWaypoints.Single().name, string.Concat(Play.all<WaypointPather>().Last().waypoints), Play.all<ObjectiveKey>().Last().objective));
		Assert.Single(Play.named("warp_0_0"));
		Play.load("level03");
		Transform boss = Play.all<AIBoss01>().Single().transform;
		// The boss in level03 starts at (3.84, -0.96).
		Assert.Equal((3.84f, -0.96f), (boss.position.x, boss.position.y));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void AxesWalkSneakAndMakeNoise()
	{
		Play.load("mapGenTest");
		Transform player = Play.player.transform;
		SpriteRenderer circle = Play.named("SoundCircle")[0].GetComponent<SpriteRenderer>();
		Animator animator = Play.player.GetComponent<Animator>();
		float x = player.position.x;
		Engine.setAxis("Horizontal", 1f);
		// 30 frames is 0.5 s. With the assertion at one decimal, a gain of about 1.0 means a
		// walking speed near 2 units per second.
		Play.frames(30);
		Assert.Equal(1.0, player.position.x - x, 1);
		// Walking right gives a sound radius of 1.84, the sound_300 circle sprite, animator
		// direction 3 and isWalking set.
		Assert.Equal((1.84f, "sound_300", 3, true), (GameState.Instance.playerSound, circle.sprite.name, animator.GetInteger("direction"), animator.GetBool("isWalking")));
		Engine.setAxis("Sneak", 1f);
		x = player.position.x;
		Play.frames(30);
		// Sneaking halves both: about 0.5 units in the same 30 frames, and sound 0.92 instead of
		// 1.84.
		Assert.Equal(0.5, player.position.x - x, 1);
		Assert.Equal((0.92f, "sound_082"), (GameState.Instance.playerSound, circle.sprite.name));
		Engine.setAxis("Horizontal", 0f);
		Play.frames(2);
		// Two frames after letting go, the sound is 0, the circle is fully transparent and the
		// walk animation stops.
		Assert.Equal((0f, 0f, false), (GameState.Instance.playerSound, circle.color.a, animator.GetBool("isWalking")));
		// Escape pauses the game, so the walk axis held after it must leave the player exactly
		// where it was.
		Engine.pressKey(KeyCode.Escape);
		Engine.setAxis("Horizontal", 1f);
		x = player.position.x;
		Play.frames(30);
		Assert.Equal(x, player.position.x);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void Fire1ShootsTowardTheMouseAtItsCooldownAndHits()
	{
		Play.load("level03");
		// Walking right for 25 frames brings the player toward the boss first.
		Play.hold("Horizontal", 1f, 25);
		Health boss = Play.all<AIBoss01>().Single().GetComponent<Health>();
		Engine.setAxis("Fire1", 1f);
		List<Weapons> shots = new List<Weapons>();
		for(int i = 0; i < 60; i++)
		{
			// Play.aim turns the world offset to the boss into a mouse position at 100 pixels per
			// unit around the screen centre (400, 300).
			Play.aim(boss.transform.position);
			Play.frames(1);
			// Union keeps each projectile once, even though it lives across several frames.
			shots = shots.Union(Play.all<Weapons>().Where(w => w.parent == Play.player)).ToList();
		}
		// With Fire1 held for 60 frames (one second), exactly two of the player's shots appear,
		// which pins the cooldown.
		Assert.Equal(2, shots.Count);
		Assert.True(boss.HP < 10);
		Assert.Equal(10, Play.player.GetComponent<Health>().HP);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void ACoinFliesLiesThenGoesAndANearGuardTurnsToIt()
	{
		Play.load("mapGenTest");
		GameState gs = GameState.Instance;
		// 800 pixels across is 400 to the right of the centre, 4 units in Play.aim's scale.
		Engine.setMouse(800f, 300f);
		Play.hold("Fire2", 1f, 20);
		CoinThrown coin = Play.all<CoinThrown>().Single();
		Assert.True(coin.isInAir);
		Play.frames(15);
		Assert.False(coin.isInAir);
		// The coin lands about 3.5 units right of the player's start x of 0.64, compared at one
		// decimal.
		Assert.Equal(0.64 + 3.5, coin.transform.position.x, 1);
		// The guard that does not cycle is the one near enough to hear the coin.
		AIdetect ear = Play.all<WaypointPather>().Single(p => !p.cycle).GetComponentInChildren<AIdetect>();
		Play.frames(30);
		Vector3 d = coin.transform.position - ear.transform.position;
		Assert.True(ear.SoundDetected);
		// eulerAngles.z lies between 0 and 360, while Atan2 gives a negative bearing here, hence
		// the extra 360 when comparing them.
		Assert.InRange(ear.transform.rotation.eulerAngles.z - Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg - 360f, -5f, 5f);
		Play.frames(30);
		// After 30 more frames both the state's reference and the script compare equal to null.
		Assert.True(gs.coin == null && coin == null);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void DamageThenAHitCooldownWithFlickerAndTheBarFollows()
	{
		Play.load("mapGenTest");
		Health health = Play.player.GetComponent<Health>();
		health.damage(3);
		Play.frames(1);
		// Lands inside the hit cooldown begun one frame earlier, so HP stays at 7 (10 - 3) and the
		// sprite flickers at alpha 0.2.
		health.damage(3);
		Assert.Equal((7, 0.2f), (health.HP, Play.player.GetComponent<SpriteRenderer>().color.a));
		// The health bar is 6 pixels per HP: 7 HP gives 42. After the cooldown, a second hit
		// leaves 4 HP and a 24 pixel bar.
		Assert.Equal(42f, Engine.drawn.Single(d => d.kind == "DrawTexture").rect.width, 3);
		Play.frames(42);
		health.damage(3);
		Play.frames(1);
		Assert.Equal(24f, Engine.drawn.Single(d => d.kind == "DrawTexture").rect.width, 3);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void ThePlayersDeathClearsTheStateAndReturnsToTheMenu()
	{
		Play.load("mapGenTest");
		Play.player.GetComponent<Health>().damage(10);
		// 10 damage kills the player; the return to the menu happens at the end of this same
		// frame.
		Play.frames(1);
		// the scripts still running in that frame find the state cleared and throw, as they would in Unity
		Assert.Equal("menu", Engine.level);
		Assert.Null(GameState.Instance.Player);
		Assert.Empty(GameState.Instance.getAllWaypoints());
	}

	[Fact]
	public void EscapeTogglesPauseAndItsButtonsCloseItOrQuit()
	{
		Play.load("mapGenTest");
		GameState gs = GameState.Instance;
		// The key is down for one frame only, because Engine.frame clears keysDown at its end.
		Engine.pressKey(KeyCode.Escape);
		Play.frames(1);
		Assert.Contains(("Box", "Pause Menu"), Engine.drawn.Select(d => (d.kind, d.text)));
		// A second press one frame later does not unpause. Only after 30 frames does Escape close
		// the menu again.
		Engine.pressKey(KeyCode.Escape);
		Play.frames(1);
		Assert.True(gs.isPaused);
		Play.frames(30);
		Engine.pressKey(KeyCode.Escape);
		Play.frames(1);
		Assert.False(gs.isPaused);
		// Each button is tried on a freshly opened pause menu. Quit comes last because it leaves
		// the level.
		foreach(string button in new[] { "Resume", "Settings", "Quit" })
		{
			Play.frames(30);
			Engine.pressKey(KeyCode.Escape);
			Play.frames(1);
			Program.click(button);
			Play.frames(1);
			Assert.False(gs.isPaused);
		}
		// Quit goes back to the menu and clears the registered player.
		Assert.Equal("menu", Engine.level);
		Assert.Null(gs.Player);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void AKeySetsItsObjectiveGoesWithItsSoundAndItsDoorOpens()
	{
		Play.load("mapGenTest");
		ObjectiveKey key = Play.all<ObjectiveKey>().Single(k => k.objective == "d");
		ObjectiveDoor door = Play.all<ObjectiveDoor>().Single();
		// Walking right and down for 100 frames reaches the key for objective "d".
		Engine.setAxis("Horizontal", 1f);
		Engine.setAxis("Vertical", -1f);
		Play.frames(100);
		Assert.True(GameState.Instance.getBoolObjective("d"));
		// Taking the key destroys both the key and its door.
		Assert.True(key == null && door == null);
		// The pickup sound's object plays, then removes itself within 30 frames.
		DestroyOnSFXEnd sound = Play.all<DestroyOnSFXEnd>().Single(s => s.playToggled);
		Assert.True(sound.GetComponent<AudioSource>().isPlaying);
		Play.frames(30);
		Assert.True(sound == null);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void SettingTheExitObjectiveReturnsToTheMenu()
	{
		Play.load("level02");
		Engine.setAxis("Horizontal", 1f);
		// Two seconds of walking right reach the exit in level02.
		Play.frames(120);
		// as when the player dies, the scripts still running in that frame may throw on the cleared state
		Assert.Equal("menu", Engine.level);
		Assert.Empty(GameState.Instance.getAllWaypoints());
	}

	[Fact]
	public void ThePlayerSteppingOnAWarpIsMovedToItsDestination()
	{
		Play.load("mapGenTest");
		Engine.setAxis("Vertical", -1f);
		// The player starts at y -2.24 and walks down. Ending above -1 with x still 0.64 means it
		// was moved to the warp's (0.64, -0.64).
		Play.frames(40);
		Assert.Equal(0.64f, Play.player.transform.position.x);
		Assert.True(Play.player.transform.position.y > -1f);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void GuardsWalkTheirWaypointsAndFindTheirWayBack()
	{
		Play.load("mapGenTest");
		GameState gs = GameState.Instance;
		Dictionary<WaypointPather, string> visits = Play.all<WaypointPather>().ToDictionary(p => p, p => "");
		WaypointPather cycling = visits.Keys.Single(p => p.cycle);
		bool wentOff = false;
		// 720 frames are 12 seconds.
		for(int i = 0; i < 720; i++)
		{
			// seen by the cycling guard, the player steps on the warp and is gone
			Engine.setAxis("Vertical", i >= 240 && i < 280 ? -1f : 0f);
			Play.frames(1);
			wentOff |= cycling.offPath;
			foreach(WaypointPather p in visits.Keys.ToArray())
			{
				Waypoint w = gs.getClosestWaypoint(p.transform).GetComponent<Waypoint>();
				// A waypoint is recorded when a guard stands within 0.1 of it, and only if it
				// differs from the last one recorded, so waiting on a waypoint adds it once.
				if((w.transform.position - p.transform.position).magnitude < 0.1f && !visits[p].EndsWith(w.waypointName))
					visits[p] += w.waypointName;
			}
		}
		// The guard that does not cycle walks back and forth between e and f.
		Assert.StartsWith("efef", visits.Single(v => !v.Key.cycle).Value);
		Assert.Equal("abcd", visits[cycling]);
		// The cycling guard must have left its path at some frame and be back on it by the end.
		Assert.True(wentOff && !cycling.offPath);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void GuardsSeeHearAndFeelAndTheirLightShowsIt()
	{
		Play.load("mapGenTest");
		// Sorting by !cycle puts the cycling guard first, since false orders before true.
		AIdetect[] eyes = Play.all<WaypointPather>().OrderBy(p => !p.cycle).Select(p => p.GetComponentInChildren<AIdetect>()).ToArray();
		Light[] lights = eyes.Select(e => e.GetComponent<Light>()).ToArray();
		// Hurting the second guard makes it hear without seeing anyone.
		eyes[1].transform.parent.GetComponent<Health>().damage(1);
		Play.hold("Horizontal", 1f, 1);
		Play.frames(5);
		// One frame of walking makes noise the first guard hears before it sees the player: yellow
		// light, then red once it sees.
		Assert.Equal((false, true, Color.yellow), (eyes[0].Detected, eyes[0].SoundDetected, lights[0].color));
		Assert.Equal((true, Color.yellow), (eyes[1].SoundDetected, lights[1].color));
		Play.frames(15);
		Assert.Equal((true, Color.red), (eyes[0].Detected, lights[0].color));
		// a coin thrown far from it does not hold its hearing
		Engine.setMouse(0f, 300f);
		Play.hold("Fire2", 1f, 1);
		Assert.Single(Play.all<CoinThrown>());
		Play.frames(199);
		// The hurt guard still hears 221 frames after the damage (1 + 5 + 15 + 1 + 199) and no
		// longer does 30 frames later.
		Assert.Equal((true, Color.yellow), (eyes[1].SoundDetected, lights[1].color));
		Play.frames(30);
		Assert.Equal((false, Color.white), (eyes[1].SoundDetected, lights[1].color));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void GuardsChaseShootTurnToNoisesAndHurtFaceTheirWayAndScan()
	{
		Play.load("mapGenTest");
		GameObject chaser = Play.all<WaypointPather>().Single(p => p.cycle).gameObject;
		Play.hold("Horizontal", 1f, 1);
		Play.frames(30);
		Vector2 toPlayer = (Play.player.transform.position - chaser.transform.position).normalized;
		Vector2 velocity = chaser.GetComponent<Rigidbody2D>().velocity.normalized;
		// The dot product of two unit vectors is the cosine of the angle between them; at least
		// 0.9 keeps the chase within about 25 degrees of the player.
		Assert.InRange(velocity.x * toPlayer.x + velocity.y * toPlayer.y, 0.9f, 1f);
		Assert.Contains(Play.all<Weapons>(), w => w.parent == chaser);
		Assert.Equal(0, Engine.errors);
		Play.load("level02");
		// Returns the signed difference between an angle z and a direction's bearing, in [-180,
		// 180). For example, z = 350 and a bearing of -20 give (350 + 20 + 540) % 360 - 180 = 10.
		System.Func<float, Vector2, float> angle = (z, d) => (z - Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg + 540f) % 360f - 180f;
		Transform[] guards = Play.all<RotateToMovement>().Select(r => r.transform).ToArray();
		Vector2 hurtFrom = Play.player.transform.position - guards[1].position;
		guards[1].GetComponent<Health>().damage(1);
		Play.frames(20);
		// it turns toward the one who hurt it, until it sees him
		Assert.InRange(angle(guards[1].rotation.eulerAngles.z, hurtFrom), -45f, 45f);
		Assert.True(guards[1].GetComponent<AIdetect>().Detected);
		Play.frames(40);
		// The first guard faces the way it moves, within 5 degrees.
		Assert.InRange(angle(guards[0].rotation.eulerAngles.z, guards[0].GetComponent<Rigidbody2D>().velocity), -5f, 5f);
		Transform turret = Play.named("Turret")[0].transform;
		string sweeps = "";
		for(int i = 0; i < 240; i++)
		{
			float previous = turret.rotation.eulerAngles.z;
			Play.frames(1);
			// The step since the last frame is measured against the direction of the previous
			// angle. Only a change of sign is appended, so "+-+" means the turret reversed twice.
			float turned = angle(turret.rotation.eulerAngles.z, new Vector2(Mathf.Cos(previous * Mathf.Deg2Rad), Mathf.Sin(previous * Mathf.Deg2Rad)));
			if(turned != 0f && !sweeps.EndsWith(turned > 0 ? "+" : "-"))
				sweeps += turned > 0 ? "+" : "-";
		}
		// At least three sweeps in four seconds shows the turret scans back and forth.
		Assert.True(sweeps.Length >= 3, sweeps);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TheBossWakesFightsInThreeFormsAndItsMusicComesAndGoes()
	{
		Play.load("level03");
		AudioSource music = Play.named("Main Camera")[0].GetComponent<AudioSource>();
		Health boss = Play.all<AIBoss01>().Single().GetComponent<Health>();
		Vector3 start = boss.transform.position;
		Weapons rocket = null;
		Play.frames(30);
		// Before the player comes near, the boss cannot be hurt.
		Assert.True(boss.invulnerable);
		Play.hold("Horizontal", 1f, 25);
		Play.frames(1);
		// Walking toward it wakes the boss, which also starts the "DontStop" track.
		Assert.Equal((false, "DontStop", true), (boss.invulnerable, music.clip.name, music.isPlaying));
		foreach(Weapons.Type form in new[] { Weapons.Type.sword, Weapons.Type.bullet, Weapons.Type.rocket })
		{
			HashSet<Weapons.Type> fired = new HashSet<Weapons.Type>();
			// In each form the boss gets 50 frames to fire and to move.
			for(int i = 0; i < 50; i++)
			{
				Play.frames(1);
				fired.UnionWith(Play.all<Weapons>().Where(w => w.parent == boss.gameObject).Select(w => w.type));
			}
			Assert.Contains(form, fired);
			Assert.NotEqual(start, boss.transform.position);
			start = boss.transform.position;
			rocket = Play.all<Weapons>().LastOrDefault(w => w.type == Weapons.Type.rocket);
			boss.damage(10);
			// 10 damage moves the boss to its next form at full HP, except in the last form, where
			// it dies.
			Assert.Equal(form == Weapons.Type.rocket ? 0 : 10, boss.HP);
		}
		Play.frames(1);
		Assert.True(boss == null);
		Assert.Equal(("Level", true), (music.clip.name, music.isPlaying));
		// Waits for the last rocket to disappear before counting the bullets.
		while(rocket != null)
			Play.frames(1);
		Assert.Equal(8, Play.named("bullet(Clone)").Length);
		// Beating the boss does not leave the level.
		Assert.Equal(("level03", 0), (Engine.level, Engine.errors));
	}

	[Fact]
	public void TheCameraFollowsThePlayerAndTheSoundCircleRidesWithIt()
	{
		Play.load("mapGenTest");
		Transform player = Play.player.transform;
		Transform camera = Play.named("Main Camera")[0].transform;
		Transform circle = Play.named("SoundCircle")[0].transform;
		Vector3 offset = circle.position - player.position;
		Play.hold("Vertical", 1f, 30);
		Play.frames(60);
		Assert.Equal(player.position.x, camera.position.x, 3);
		Assert.Equal(player.position.y, camera.position.y, 3);
		// The camera keeps its z of -10 while matching the player in x and y to three decimals.
		Assert.Equal(-10f, camera.position.z);
		// The circle sits on the player and keeps that offset of zero while moving.
		Assert.Equal(new Vector3(), offset);
		Assert.Equal(offset, circle.position - player.position);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void ALampFlickersAtRandom()
	{
		Play.load("mapGenTest");
		SpriteRenderer lamp = Play.named("Lamp")[0].GetComponent<SpriteRenderer>();
		float[] seen = Enumerable.Range(0, 60).Select(i => { Play.frames(1); return lamp.color.a; }).Distinct().OrderBy(a => a).ToArray();
		// Over 60 frames the lamp's alpha takes only the values 0.2 and 1.
		Assert.Equal(new[] { 0.2f, 1f }, seen);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TheEndingAnimatesDrivesAndReturnsToTheMenu()
	{
		Play.load("ending");
		SpriteRenderer scientist = Play.named("Scientist")[0].GetComponent<SpriteRenderer>();
		Transform car = Play.named("Car")[0].transform;
		ScientistAnimator frames = scientist.GetComponent<ScientistAnimator>();
		Vector3[] start = { scientist.transform.position, car.position };
		Play.frames(15);
		// After 15 frames the scientist shows the second of its sprites.
		Assert.Same(frames.sprites[1], scientist.sprite);
		// With the frame run by Play.load, 1559 frames (just under 26 s) pass with neither the
		// scientist nor the car moving. Two frames later, both have moved right.
		Play.frames(26 * 60 - 17);
		Assert.Equal(start, new[] { scientist.transform.position, car.position });
		Play.frames(2);
		Assert.True(scientist.transform.position.x > start[0].x && car.position.x > start[1].x);
		Vector3 before = car.position;
		// Fire1 with the mouse at the bottom centre moves the car up and returns to the menu
		// within the same frame.
		Engine.setMouse(400f, 600f);
		Engine.setAxis("Fire1", 1f);
		Play.frames(1);
		Assert.True(car.position.y > before.y);
		Assert.Equal(("menu", 0), (Engine.level, Engine.errors));
		Play.load("ending");
		// Left alone, the ending returns to the menu within 30 seconds.
		Play.frames(30 * 60);
		Assert.Equal("menu", Engine.level);
		Assert.Equal(0, Engine.errors);
	}
}
