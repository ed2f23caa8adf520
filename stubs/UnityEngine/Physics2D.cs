// Stand-in for the engine's 2D physics (and the few 3D physics types named): plain falling, landing and trigger messages.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public float mass = 1;
		public bool isKinematic;

		public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal Vector2 Center()
		{
			Vector3 s = transform.lossyScale;
			Vector2 p = transform.position;
			return p + new Vector2(offset.x * s.x, offset.y * s.y);
		}

		// Half extents in world space.
		internal abstract Vector2 Half();
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>
		/// Boxes stay axis aligned here because the transform's rotation is ignored, unlike Unity,
		/// which turns a box collider with its transform.
		/// </summary>
		internal override Vector2 Half()
		{
			Vector3 s = transform.lossyScale;
			return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class BoxCollider : Component
	{
		public bool enabled = true;
	}

	public static class Physics2D
	{
		static readonly Vector2 gravity = new Vector2(0, -9.81f);

		// A live collider's world shape and body, taken once a step.
		class Shape
		{
			public Collider2D c;
			public Rigidbody2D body;
			public Vector2 center, half;
			public Shape(Collider2D c) { this.c = c; body = c.attachedRigidbody; Take(); }
			public void Take() { center = c.Center(); half = c.Half(); }
		}

		// By reference: the engine's equality calls any two destroyed objects equal.
		class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
		{
			public bool Equals((Collider2D, Collider2D) a, (Collider2D, Collider2D) b) { return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2); }
			public int GetHashCode((Collider2D, Collider2D) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
		}

		// Trigger pairs touching at the last step.
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

		static Physics2D() { Host.onReset += () => contacts.Clear(); }

		/// <summary>
		/// The default mask of -1 takes in every layer, Ignore Raycast included, unlike Unity,
		/// whose default mask leaves that layer out.
		/// </summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
		{
			var found = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && TouchCircle(point, radius, c.Center(), c.Half()))
					found.Add(c);
			return found.ToArray();
		}

		internal static void Simulate(float dt)
		{
			var all = new List<Shape>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.enabled) all.Add(new Shape(c));
			var ground = all.FindAll(s => !s.c.isTrigger && s.body == null);
			foreach (Rigidbody2D b in Object.FindObjectsOfType<Rigidbody2D>())
			{
				// A kinematic body keeps moving by its velocity, untouched by gravity and ground.
				if (b.isKinematic) b.transform.position += (Vector3)(b.velocity * dt);
				else Step(b, dt, all.FindAll(s => !s.c.isTrigger && s.body == b), ground);
			}
			foreach (Shape s in all) s.Take();

			var now = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Shape a = all[i], o = all[j];
					if (!(a.c.isTrigger || o.c.isTrigger) || (a.body == null && o.body == null) || a.body == o.body) continue;
					if (!Touch(a.center, a.half, o.center, o.half)) continue;
					var pair = contacts.Contains((o.c, a.c)) ? (o.c, a.c) : (a.c, o.c);
					now.Add(pair);
					Notify(pair, contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
				}
			foreach (var pair in contacts)
				if (!now.Contains(pair)) Notify(pair, "OnTriggerExit2D");
			contacts = now;
		}

		/// <summary>
		/// Only a fall onto a collider without a body is stopped, with no sideways or body-to-body
		/// contacts and no collision messages. Unity, by contrast, resolves solid contacts and
		/// sends OnCollisionEnter2D and its kin.
		/// </summary>
		static void Step(Rigidbody2D b, float dt, List<Shape> own, List<Shape> ground)
		{
			b.velocity += gravity * b.gravityScale * dt;
			Vector2 move = b.velocity * dt;
			if (move.y < 0)
			{
				// The highest static top that a solid collider of the body crosses on the way down.
				float best = float.NegativeInfinity, landing = 0;
				foreach (Shape s in own)
				{
					float x = s.center.x + move.x, bottom = s.center.y - s.half.y;
					foreach (Shape g in ground)
					{
						float top = g.center.y + g.half.y;
						if (Mathf.Abs(x - g.center.x) < s.half.x + g.half.x && bottom >= top - 0.02f && bottom + move.y < top && top > best)
						{
							best = top;
							landing = top - bottom;
						}
					}
				}
				if (best > float.NegativeInfinity)
				{
					move.y = landing;
					b.velocity = new Vector2(b.velocity.x, 0);
				}
			}
			b.transform.position += new Vector3(move.x, move.y, 0);
		}

		static void Notify((Collider2D, Collider2D) pair, string message)
		{
			Send(pair.Item1, pair.Item2, message);
			Send(pair.Item2, pair.Item1, message);
		}

		// The collider's own GameObject hears it, and its body's GameObject too when that is another.
		static void Send(Collider2D to, Collider2D other, string message)
		{
			if (to == null) return;
			GameObject go = to.gameObject;
			go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D b = to.attachedRigidbody;
			if (b != null && b.gameObject != go) b.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		static bool Touch(Vector2 ca, Vector2 ha, Vector2 cb, Vector2 hb)
		{
			return Mathf.Abs(ca.x - cb.x) <= ha.x + hb.x && Mathf.Abs(ca.y - cb.y) <= ha.y + hb.y;
		}

		// A circle against a box: the box's point nearest the circle's centre lies within the radius.
		static bool TouchCircle(Vector2 center, float radius, Vector2 cb, Vector2 hb)
		{
			Vector2 near = new Vector2(Mathf.Clamp(center.x, cb.x - hb.x, cb.x + hb.x), Mathf.Clamp(center.y, cb.y - hb.y, cb.y + hb.y));
			return Vector2.Distance(near, center) <= radius;
		}
	}
}
