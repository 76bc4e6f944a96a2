/*
 * Runs one projectile or hitbox: it fixes a unit travel direction at start, moves bullets and
 * rockets straight ahead each frame until its lifetime expires, then destroys itself. An expiring
 * rocket spawns eight particle copies fanned out at 45-degree steps. On a 2D trigger contact with
 * anything but its parent, it damages any Health there.
 */
using UnityEngine;

public class Weapons : MonoBehaviour {
	public enum Type {
		blank,
		bullet,
		sword,
		rocket
	}
	
	public Type type;
	public int damage;
	public bool disappearOnHit = true;
	public float lifetime = 1;
	public float speed = 4;
	public GameObject parent;
	public Vector3 direction;

	public GameObject particle;

	// Use this for initialization
	void Start () {
		// A zero vector can't be normalized, so it falls back to the local right axis; otherwise
		// unit length lets speed alone set units per second.
		if(direction.magnitude == 0)
			direction = transform.right;
		else
			direction.Normalize();
	}

	void Update () {
		lifetime -= Time.deltaTime;

		if(lifetime <= 0) {
			// Destroy waits until the frame ends, so the spawns below still read this position.
			Destroy(gameObject);

			// create particle explosion
			if(particle != null && type == Type.rocket) {
				GameObject link;
				link = ((GameObject) Instantiate(particle));
				link.transform.position = transform.position;
				// The particle prefab needs this component, or GetComponent returns null and this
				// throws.
				link.GetComponent<Weapons>().direction = new Vector3(1,0,0);

				link = ((GameObject) Instantiate(particle));
				link.transform.position = transform.position;
				link.GetComponent<Weapons>().direction = new Vector3(1,1,0).normalized;

				link = ((GameObject) Instantiate(particle));
				link.transform.position = transform.position;
				link.GetComponent<Weapons>().direction = new Vector3(0,1,0).normalized;

				link = ((GameObject) Instantiate(particle));
				link.transform.position = transform.position;
				link.GetComponent<Weapons>().direction = new Vector3(-1,1,0).normalized;
				
				link = ((GameObject) Instantiate(particle));
				link.transform.position = transform.position;
				link.GetComponent<Weapons>().direction = new Vector3(-1,0,0).normalized;
				
				link = ((GameObject) Instantiate(particle));
				link.transform.position = transform.position;
				link.GetComponent<Weapons>().direction = new Vector3(-1,-1,0).normalized;
				
				link = ((GameObject) Instantiate(particle));
				link.transform.position = transform.position;
				link.GetComponent<Weapons>().direction = new Vector3(0,-1,0).normalized;
				
				link = ((GameObject) Instantiate(particle));
				link.transform.position = transform.position;
				link.GetComponent<Weapons>().direction = new Vector3(1,-1,0).normalized;
			}
		} else if(type == Type.bullet || type == Type.rocket) {
			// For example, speed 4 over a 0.02 s frame moves 0.08 units.
			transform.position = transform.position + direction*speed*Time.deltaTime;
		}
	}

	public void OnTriggerEnter2D(Collider2D col) {
		// Skipping the shooter stops a shot from hitting whoever fired it.
		if(col.gameObject == parent)
			return;

		Health health = col.gameObject.GetComponent<Health>();
		if(health != null) {
			health.damage(damage);
		}

		if(disappearOnHit)
			Destroy(gameObject);

		SendMessage("projectileHit", SendMessageOptions.DontRequireReceiver);
	}
}
