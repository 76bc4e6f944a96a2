// Stand-in for the Unity engine: 2D physics with axis-aligned boxes, no gravity, no rotation (not Unity's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// mass 1
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;

		public void AddForce(Vector2 force)
		{
			velocity = velocity + force * Time.deltaTime;
		}
	}

	public class Collider2D : Component
	{
		public bool isTrigger;

		internal virtual Vector2 extent { get { return new Vector2(); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 extent { get { return size; } }

		// the sprite's size at 100 pixels a unit
		internal override void awake()
		{
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if(sr != null && sr.sprite != null)
				size = new Vector2(sr.sprite.rect.width / 100f, sr.sprite.rect.height / 100f);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		/// <summary>
		/// Unlike Unity's RaycastHit2D, distance is not public here and there is no point or
		/// normal.
		/// </summary>
		internal float distance;
	}

	public static class Physics2D
	{
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();

		static bool overlap(Collider2D a, Vector2 at, Collider2D b)
		{
			Vector2 d = (Vector2)b.transform.position - at;
			Vector2 reach = (a.extent + b.extent) / 2f;
			return Mathf.Abs(d.x) < reach.x - 1E-04f && Mathf.Abs(d.y) < reach.y - 1E-04f;
		}

		static List<Collider2D> colliders()
		{
			return Engine.objects.SelectMany(go => go.GetComponents<Collider2D>()).ToList();
		}

		// bodies move by their velocity, one axis at a time, never into a solid they did not overlap; then triggers
		internal static void step()
		{
			List<Collider2D> all = colliders();
			foreach(GameObject go in Engine.objects.ToArray())
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if(body == null)
					continue;
				body.velocity = body.velocity / (1f + body.drag * Time.deltaTime);
				if(!move(go, new Vector2(body.velocity.x * Time.deltaTime, 0f), all))
					body.velocity.x = 0f;
				if(!move(go, new Vector2(0f, body.velocity.y * Time.deltaTime), all))
					body.velocity.y = 0f;
			}
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			foreach(Collider2D a in all)
			{
				if(a.rigidbody2D == null)
					continue;
				foreach(Collider2D b in all)
				{
					if(b.gameObject == a.gameObject || !a.isTrigger && !b.isTrigger || b.rigidbody2D != null && b.id < a.id || !overlap(a, a.transform.position, b))
						continue;
					(int, int) pair = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
					now.Add(pair);
					if(!touching.Contains(pair))
						entered.Add((a, b));
				}
			}
			touching = now;
			// Only enter messages go out here, while Unity also sends OnTriggerStay2D and
			// OnTriggerExit2D, and collision messages for solid contacts.
			foreach((Collider2D a, Collider2D b) in entered)
			{
				Engine.send(new GameObject[] { a.gameObject }, "OnTriggerEnter2D", new object[] { b }, SendMessageOptions.DontRequireReceiver);
				Engine.send(new GameObject[] { b.gameObject }, "OnTriggerEnter2D", new object[] { a }, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool move(GameObject go, Vector2 delta, List<Collider2D> all)
		{
			Collider2D own = go.collider2D;
			Vector2 from = go.transform.position;
			if(own != null && !own.isTrigger)
			{
				foreach(Collider2D c in all)
				{
					if(c.gameObject != go && !c.isTrigger && overlap(own, from + delta, c) && !overlap(own, from, c))
						return false;
				}
			}
			go.transform.position = go.transform.position + (Vector3)delta;
			return true;
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			return cast(origin, direction.normalized, float.PositiveInfinity);
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
		{
			return cast(start, (end - start).normalized, (end - start).magnitude);
		}

		// every collider crossed, triggers too, nearest first; one the ray starts in is hit at 0
		static RaycastHit2D[] cast(Vector2 origin, Vector2 direction, float length)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			// There are no layer masks here, so any collider can be hit, while Unity's default
			// query skips the Ignore Raycast layer.
			foreach(Collider2D c in colliders())
			{
				Vector2 centre = c.transform.position;
				float[] o = { origin.x - centre.x, origin.y - centre.y };
				float[] d = { direction.x, direction.y };
				float[] half = { c.extent.x / 2f, c.extent.y / 2f };
				float near = 0f, far = length;
				for(int axis = 0; axis < 2 && near <= far; axis++)
				{
					if(d[axis] == 0f)
					{
						if(Mathf.Abs(o[axis]) > half[axis])
							far = -1f;
						continue;
					}
					float t1 = (-half[axis] - o[axis]) / d[axis];
					float t2 = (half[axis] - o[axis]) / d[axis];
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if(near <= far)
					hits.Add(new RaycastHit2D { collider = c, distance = near });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
