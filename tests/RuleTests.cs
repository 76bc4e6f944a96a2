/*
 * Checks the rules the jobs rest on, with objects built in code on an engine reset by
 * Application.Quit rather than from a scene. Small helpers make a moving body with a sprite,
 * rigidbody and square collider, or a wall with a collider alone, and a Listener script counts the
 * hurt and death messages a Health sends. A first frame is usually run before acting so that Start
 * has run on every script.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// the rules the jobs rest on, through the scripts on objects made here
public class RuleTests
{
	/// <summary>
	/// Counts OnHurt and OnDeath as they arrive. Engine.call also finds non-public methods, so
	/// these can stay private.
	/// </summary>
	class Listener : MonoBehaviour
	{
		public int hurts, deaths;
		void OnHurt() { hurts++; }
		void OnDeath() { deaths++; }
	}

	/// <summary>
	/// A square collider of the given size centred at (x, y), with a Rigidbody2D so physics can
	/// move it.
	/// </summary>
	static GameObject body(float x, float y, float size, string tag = "Untagged")
	{
		GameObject go = new GameObject();
		go.tag = tag;
		go.transform.position = new Vector3(x, y, 0f);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		return go;
	}

	/// <summary>
	/// No rigidbody, so the collider only blocks or triggers.
	/// </summary>
	static GameObject wall(float x, float y, float width, float height)
	{
		GameObject go = new GameObject("wall");
		go.transform.position = new Vector3(x, y, 0f);
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return go;
	}

	[Fact]
	public void HealthCoolsDownRegensToItsMaxDiesOnceAndRevives()
	{
		Application.Quit();
		GameObject go = new GameObject();
		go.AddComponent<SpriteRenderer>();
		Health health = go.AddComponent<Health>();
		Listener listener = go.AddComponent<Listener>();
		health.destroyOnDeath = false;
		health.regen = true;
		health.regenTime = 0.5f;
		// Runs Start before the first damage.
		Play.frames(1);
		health.damage(1);
		health.damage(1);
		// The second hit falls in the hit cooldown: HP 9 and a single OnHurt.
		Assert.Equal((9, 1), (health.HP, listener.hurts));
		Play.frames(60);
		// regenTime 0.5 and one second of frames bring HP back up to 10, and no further.
		Assert.Equal(10, health.HP);
		health.invulnerable = true;
		health.damage(1);
		Assert.Equal(10, health.HP);
		health.invulnerable = false;
		health.damage(12);
		Play.frames(60);
		// 12 damage kills the Health. A later hit neither goes below 0 nor sends a second OnDeath.
		health.damage(1);
		Assert.Equal((0, 1, true), (health.HP, listener.deaths, health.isDead));
		health.revive(4);
		Play.frames(60);
		health.damage(5);
		// revive(4) also sets maxHP to 4, so 5 damage is a kill.
		Assert.Equal((0, 2, 4), (health.HP, listener.deaths, health.maxHP));
		health.destroyOnDeath = true;
		health.revive(4);
		Play.frames(60);
		health.damage(4);
		Play.frames(1);
		// With destroyOnDeath set, the object is gone by the end of the next frame.
		Assert.True(go == null);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void GameStateKeepsObjectivesAndWaypointsUntilCleared()
	{
		Application.Quit();
		GameState gs = GameState.Instance;
		gs.createBoolObjective("k");
		Assert.False(gs.getBoolObjective("k"));
		gs.setBoolObjective("k", true);
		Assert.True(gs.getBoolObjective("k"));
		Waypoint waypoint = new GameObject().AddComponent<Waypoint>();
		waypoint.waypointName = "w";
		gs.registerPlayer(new GameObject());
		gs.isPaused = true;
		Play.frames(1);
		// The waypoint is only known to the state after a frame has run its Start.
		Assert.Same(waypoint.gameObject, gs.getWaypoint("w"));
		gs.clearEverything();
		// After clearEverything the objective no longer exists at all, so reading it throws rather
		// than returning false.
		Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => gs.getBoolObjective("k"));
		Assert.Equal((0, null, false), (gs.getAllWaypoints().Count, gs.Player, gs.isPaused));
		Application.Quit();
		// Application.Quit gives a fresh GameState.
		Assert.NotSame(gs, GameState.Instance);
	}

	[Fact]
	public void AProjectileHurtsWhatItEntersButNotItsShooter()
	{
		Application.Quit();
		// The shooter's 1 by 1 box at the origin and the target's 0.2 box at x 0.3 both overlap
		// the shots, which sit at the origin.
		GameObject shooter = body(0f, 0f, 1f);
		Health shooterHealth = shooter.AddComponent<Health>();
		Health target = body(0.3f, 0f, 0.2f).AddComponent<Health>();
		Weapons[] shots = new Weapons[2];
		for(int i = 0; i < 2; i++)
		{
			GameObject shot = new GameObject("projectile");
			shot.AddComponent<BoxCollider2D>().isTrigger = true;
			shots[i] = shot.AddComponent<Weapons>();
			shots[i].parent = shooter;
			shots[i].damage = 2;
			shots[i].disappearOnHit = i == 0;
		}
		Play.frames(1);
		// the second hit lands in the target's hit cooldown
		Assert.Equal((10, 8), (shooterHealth.HP, target.HP));
		Play.frames(50);
		// The shot set to disappear on hit is gone after 51 frames, and the other one is still
		// there. The target stays at 8 because only entering hurts.
		Assert.True(shots[0] == null && shots[1] != null);
		Assert.Equal(8, target.HP);
		Play.frames(10);
		// The remaining shot ends by itself within 61 frames.
		Assert.True(shots[1] == null);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void AGuardSeesInItsFieldWithAClearLineAndHearsWithinThePlayersSound()
	{
		(float x, float y, bool wall, bool seen)[] cases = { (2f, 0f, false, true), (2f, 3f, false, false), (2f, 0f, true, false), (-1f, 0f, false, false), (7.5f, 0f, false, false) };
		// Each case puts the player at (x, y) with a guard at the origin: in front at 2 it is
		// seen, at (2, 3) it is outside the field, behind the wall at x 1 it is hidden, behind the
		// guard it is unseen, and at 7.5 it is too far away.
		foreach((float x, float y, bool blocked, bool seen) in cases)
		{
			Application.Quit();
			GameState.Instance.registerPlayer(body(x, y, 0.2f, "Player"));
			if(blocked)
				wall(1f, 0f, 0.2f, 2f);
			GameObject guard = new GameObject();
			AIdetect eye = guard.AddComponent<AIdetect>();
			guard.AddComponent<Light>();
			guard.AddComponent<AILightDetectColor>();
			Play.frames(2);
			Assert.Equal(seen, eye.Detected);
			Assert.Equal(seen, eye.SoundDetected);
			GameState.Instance.playerSound = 1.84f;
			Play.frames(1);
			// A seen player is always heard. Otherwise, hearing needs x² + y² ≤ 1.84² ≈ 3.39: (-1,
			// 0) is heard, while the walled case at (2, 0), with 4, is not.
			Assert.Equal(seen || x * x + y * y <= 1.84f * 1.84f, eye.SoundDetected);
			Assert.Equal(0, Engine.errors);
		}
	}

	[Fact]
	public void AGuardStuckAtAWallLeavesItsPathAndFindsItsWayAroundTheWall()
	{
		Application.Quit();
		GameState gs = GameState.Instance;
		// The wall covers x from -1 to 1 and y from -3 to 3. Waypoints a, b, c, d form a chain
		// around its top to c, with d below it.
		wall(0f, 0f, 2f, 6f);
		string[] names = { "a", "b", "c", "d" };
		Vector3[] places = { new Vector3(-2f, 4.5f, 0f), new Vector3(2f, 4.5f, 0f), new Vector3(2f, 0f, 0f), new Vector3(2f, -5f, 0f) };
		Waypoint[] waypoints = names.Select(n => new GameObject("waypoint_" + n).AddComponent<Waypoint>()).ToArray();
		for(int i = 0; i < 4; i++)
		{
			waypoints[i].waypointName = names[i];
			waypoints[i].transform.position = places[i];
			waypoints[i].adjacentWaypoints = waypoints.Where((w, j) => j == i - 1 || j == i + 1).Select(w => w.gameObject).ToList();
		}
		GameObject guard = body(-2.5f, 0f, 0.5f);
		guard.AddComponent<AIdetect>();
		WaypointPather pather = guard.AddComponent<WaypointPather>();
		pather.waypoints = new System.Collections.Generic.List<string> { "c" };
		guard.AddComponent<AIPatrol>().speed = 120f;
		Play.frames(1);
		// From the guard's start, the path to c goes over the wall by a and b.
		Assert.Equal(new[] { "waypoint_a", "waypoint_b", "waypoint_c" }, gs.getPathToWaypoint(guard, waypoints[2].gameObject).Select(w => w.name));
		// seen from here the dead end d is nearer than b: the path stops at it
		GameObject spot = new GameObject();
		spot.transform.position = new Vector3(-2.5f, -1f, 0f);
		Assert.Equal(new[] { "waypoint_d", "waypoint_c" }, gs.getPathToWaypoint(spot, waypoints[2].gameObject).Select(w => w.name));
		// a and b lie at the same distance
		spot.transform.position = new Vector3(0f, 4.5f, 0f);
		Assert.Contains(gs.getClosestVisibleWaypoint(spot).name, new[] { "waypoint_a", "waypoint_b" });
		Play.frames(70);
		Assert.True(pather.offPath);
		// The guard's 0.5 box stops against the wall's face at x -1, so its centre rests near
		// -1.25.
		Assert.InRange(guard.transform.position.x, -1.3f, -1.25f);
		// on its way back from a to b, it is stuck under the wall where it sees no waypoint; once it sees d, it goes there and on to c, not by b
		while(guard.transform.position.x < 0f)
			Play.frames(1);
		// A short wall beside the guard, which is placed just under the main wall's bottom edge at
		// y -3, keeps it stuck for 31 frames.
		GameObject corner = wall(0.6f, -3.3f, 0.2f, 1f);
		guard.transform.position = new Vector3(0.25f, -3.25f, 0f);
		Play.frames(31);
		Object.Destroy(corner);
		float highest = guard.transform.position.y;
		for(int i = 0; i < 600; i++)
		{
			Play.frames(1);
			highest = System.Math.Max(highest, guard.transform.position.y);
		}
		// The guard never climbs back toward b: it goes down to d and up to c.
		Assert.InRange(highest, -3.25f, 0.1f);
		Assert.False(pather.offPath);
		Assert.True((guard.transform.position - places[2]).magnitude < 0.1f);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TheBossInRocketFormMovesOnAfterACharge()
	{
		Application.Quit();
		GameState.Instance.registerPlayer(body(0f, 2f, 0.2f, "Player"));
		GameObject go = body(0f, 0f, 0.5f);
		// High drag slows the body quickly, so motion at the end comes from the boss's own
		// steering.
		go.GetComponent<Rigidbody2D>().drag = 10f;
		go.AddComponent<Health>().destroyOnDeath = false;
		AIBoss01 boss = go.AddComponent<AIBoss01>();
		Play.frames(1);
		boss.OnDeath();
		boss.OnDeath();
		// in 30 s it strafes at least nine times, and after a strafe it charges six times in ten
		Play.frames(30 * 60);
		Assert.True(go.GetComponent<Rigidbody2D>().velocity.magnitude > 0.001f);
	}

	[Fact]
	public void AWarpMovesOnlyThePlayerAndALevelWithoutMapFilesBuildsNothing()
	{
		Application.Quit();
		GameObject other = body(0f, 0f, 0.2f);
		GameObject warp = wall(0.5f, 0f, 0.32f, 0.32f);
		warp.GetComponent<BoxCollider2D>().isTrigger = true;
		warp.AddComponent<Warp>().newCoordinates = new Vector2(5f, 5f);
		other.GetComponent<Rigidbody2D>().velocity = new Vector2(1f, 0f);
		Play.frames(30);
		// Moving at 1 unit per second for 0.5 s, the plain body ends near the warp at 0.5 instead
		// of being sent to (5, 5).
		Assert.Equal(0.5f, other.transform.position.x, 1);
		int count = Engine.objects.Count;
		// Map 9 has no files, so initialize adds no objects.
		new WorldGen().initialize(9, other, other, other);
		Assert.Equal(count, Engine.objects.Count);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TheBossCannotReachLevel3sExitKeyInItsNookButThePlayerCan()
	{
		Play.load("level03");
		Engine.setAxis("Horizontal", -1f);
		// Walking left and up for two seconds, the player reaches the key and the level ends.
		Play.hold("Vertical", 1f, 120);
		Assert.Equal("menu", Engine.level);
		Play.load("level03");
		Rigidbody2D boss = Play.all<AIBoss01>().Single().rigidbody2D;
		Vector3 key = Play.all<ObjectiveKey>().Single().transform.position;
		for(int i = 0; i < 180; i++)
		{
			// Pushes the boss straight at the key at 2 units per second for three seconds; the
			// level must not end.
			boss.velocity = ((Vector2)(key - boss.transform.position)).normalized * 2f;
			Play.frames(1);
		}
		Assert.Equal("level03", Engine.level);
	}
}
