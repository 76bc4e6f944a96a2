/*
 * Spawns projectiles from several weapons, each described by the same index across parallel lists
 * and each with its own cooldown. Start makes one timer per cooldown entry, and Update counts
 * every timer down to zero each frame. createProjectile(id) fires only when that weapon's timer is
 * zero, then restarts it. A projectile is either a copy of an optional prefab or built from the
 * list values. It is then placed by the offset and aimed by the first branch that applies:
 * patrolling object, player, or boss with a living player.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponFactory : MonoBehaviour {
	/// <summary>
	/// createProjectile checks ids against this count, not the list sizes, so every list indexed
	/// there needs at least numberOfWeapons entries.
	/// </summary>
	public int numberOfWeapons;
	public List<float> fireCooldownTime;
	private float[] fireTime;

	public List<GameObject> optionalWeaponPrefab;

	public List<Weapons.Type> weaponType;
	public List<int> weaponDamage;
	public List<bool> weaponDisappearOnHit;
	public List<float> weaponLifetime;
	public List<float> weaponSpeed;
	public List<Vector2> offset;
	public List<Sprite> sprite;
	public List<string> colliderType;

	private GameState gs;
	private AIPatrol aipatrol;

	void Start () {
		gs = GameState.Instance;
		fireTime = new float[fireCooldownTime.Count];
		aipatrol = GetComponent<AIPatrol>();
	}

	// Update is called once per frame
	void Update () {
		for(int i=0; i < fireTime.Length; i++) {
			fireTime[i] -= Time.deltaTime;
			// Clamping to exactly zero is what lets canFire compare with ==; a timer left slightly
			// negative would never read as ready.
			if(fireTime[i] < 0)
				fireTime[i] = 0;
		}
	}

	public bool canFire(int id) {
		return (fireTime[id] == 0);
	}

	public void createProjectile(int id) {
		if(id >= numberOfWeapons || id < 0)
			throw new UnityException("Weapon ID out of bounds!");

		if(!canFire(id))
			return;

		GameObject newGameObject = null;

		// A prefab copy keeps its own Weapons settings. Only the shooter link is set, and the
		// per-index damage, speed, sprite and collider lists go unused.
		if(optionalWeaponPrefab.Count > id && optionalWeaponPrefab[id] != null) {
			newGameObject = (GameObject) Instantiate(optionalWeaponPrefab[id]);
			Weapons weaponScript = newGameObject.GetComponent<Weapons>();
			weaponScript.parent = gameObject;
		} else {
			newGameObject = new GameObject("Projectile");
			
			// add script to call weapon hit trigger
			Weapons weaponScript = newGameObject.AddComponent<Weapons>();
			weaponScript.type = weaponType[id];
			weaponScript.damage = weaponDamage[id];
			weaponScript.disappearOnHit = weaponDisappearOnHit[id];
			weaponScript.lifetime = weaponLifetime[id];
			weaponScript.speed = weaponSpeed[id];
			weaponScript.parent = gameObject;
			
			// create a new sprite
			SpriteRenderer projSpriteRenderer = newGameObject.AddComponent<SpriteRenderer>();
			projSpriteRenderer.sprite = sprite[id];
			projSpriteRenderer.color = Color.white;
			projSpriteRenderer.material = gs.SpriteMaterialNL;
			
			// add a collider
			Collider2D projCollider = (Collider2D) newGameObject.AddComponent(colliderType[id]);
			projCollider.isTrigger = true;
		}

		// set default position of weapon
		newGameObject.transform.position = transform.position + transform.right * offset[id].y - transform.up * offset[id].x;

		// rotate projectile to face forward
		newGameObject.transform.rotation = transform.rotation;

		// The position above puts offset.y along the shooter's right and offset.x against its up.
		// The branches below may replace the aim.
		if(aipatrol != null) {
			newGameObject.transform.rotation = aipatrol.lightRotation;
		} else if(gameObject == gs.Player) {
			// This is the mouse position relative to the screen centre. A cursor at (1060, 540) on
			// a 1920x1080 screen gives (100, 0), so Atan2 yields 0 degrees and the shot faces
			// right.
			Vector2 mouseOffset = new Vector2(Input.mousePosition.x - Screen.width/2f, Input.mousePosition.y - Screen.height/2f);
			newGameObject.transform.rotation = Quaternion.Euler(0,0,Mathf.Atan2(mouseOffset.y, mouseOffset.x)*Mathf.Rad2Deg);
		} else if(GetComponent<AIBoss01>() != null && gs.Player != null && gs.Player.GetComponent<Health>() != null && !gs.Player.GetComponent<Health>().isDead) {
			Vector3 diff = gs.Player.transform.position - transform.position;
			// This is diff turned 90 degrees counter-clockwise. The offset is laid out as in the
			// default placement, but offset.y runs toward the player and offset.x against this
			// perpendicular.
			Vector3 diffPerpendicular = new Vector3(-diff.y, diff.x);
			newGameObject.transform.position = transform.position + diff.normalized * offset[id].y - diffPerpendicular.normalized * offset[id].x;
			newGameObject.transform.rotation = Quaternion.Euler(0,0,Mathf.Atan2(diff.y, diff.x)*Mathf.Rad2Deg);
		}

		// the object must be named "projectile" to collide against other projectiles
		newGameObject.name = "projectile";
		
		// start cooldown on weapon
		fireTime[id] = fireCooldownTime[id];
	}

	public void createProjectile() {
		createProjectile(0);
	}
}
