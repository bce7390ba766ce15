// Stand-in for Unity's 2D physics: bodies with gravity and impulses, axis-aligned box and circle
// colliders, trigger and collision messages, and layer pairs that never meet. No bounce, no stop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode2D {
		Impulse
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public float mass = 1;
		public bool simulated = true;

		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force * (1 / mass); }
		/// <summary>
		/// The position is ignored here, so no spin results, whereas Unity also applies torque
		/// about the centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) { AddForce(force, mode); }
	}

	public class Collider2D : Component {
		public bool isTrigger;
		public Vector2 offset;

		internal Vector2 center => transform.ToWorld(offset);
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class HingeJoint2D : Component {
		public Rigidbody2D connectedBody;
	}

	public static class Physics2D {
		internal static HashSet<(Collider2D, Collider2D)> sContacts = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(int, int)> sIgnored = new HashSet<(int, int)>();

		public static Vector2 gravity = new Vector2(0, -9.81f);

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			// Passing false leaves an earlier ignore in place here, whereas Unity re-enables
			// collisions for the pair.
			if (ignore) {
				sIgnored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
			}
		}

		/// <summary>Moves the simulated bodies, then sends enter messages for new overlaps and exit for ended collisions.</summary>
		internal static void Step(float dt) {
			var live = Engine.sObjects.Where(go => go.activeInHierarchy).ToList();
			foreach (Rigidbody2D body in live.SelectMany(go => go.components.OfType<Rigidbody2D>()).Where(b => b.simulated).ToList()) {
				body.velocity += gravity * (body.gravityScale * dt);
				body.transform.position += (Vector3)(body.velocity * dt);
			}
			var colliders = live.SelectMany(go => go.components.OfType<Collider2D>())
				.Where(c => c.GetComponent<Rigidbody2D>() == null || c.GetComponent<Rigidbody2D>().simulated).ToList();
			var moving = colliders.Where(c => c.GetComponent<Rigidbody2D>() != null).ToHashSet();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if (a.gameObject != b.gameObject && (moving.Contains(a) || moving.Contains(b))
						&& !sIgnored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))
						&& Overlap(a, b)) {
						now.Add(a.id < b.id ? (a, b) : (b, a));
					}
				}
			}
			foreach (var (a, b) in now.Except(sContacts).ToList()) {
				bool trigger = a.isTrigger || b.isTrigger;
				Engine.Send(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D { gameObject = b.gameObject });
				Engine.Send(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D { gameObject = a.gameObject });
			}
			foreach (var (a, b) in sContacts.Except(now).ToList()) {
				if (!a.isTrigger && !b.isTrigger && colliders.Contains(a) && colliders.Contains(b)) {
					Engine.Send(a.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = b.gameObject });
					Engine.Send(b.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = a.gameObject });
				}
			}
			sContacts = now;
		}

		static bool Overlap(Collider2D a, Collider2D b) {
			if (a is CircleCollider2D && b is BoxCollider2D) {
				return Overlap(b, a);
			}
			Vector2 ca = a.center, cb = b.center;
			if (b is CircleCollider2D circle) {
				if (a is CircleCollider2D other) {
					return Vector2.Distance(ca, cb) < other.radius + circle.radius;
				}
				// Sizes and radii here ignore the transform's scale and rotation, so boxes stay
				// axis-aligned, whereas Unity's colliders follow both.
				Vector2 half = ((BoxCollider2D)a).size * 0.5f;
				var nearest = new Vector2(Math.Clamp(cb.x, ca.x - half.x, ca.x + half.x), Math.Clamp(cb.y, ca.y - half.y, ca.y + half.y));
				return Vector2.Distance(nearest, cb) < circle.radius;
			}
			Vector2 sum = (((BoxCollider2D)a).size + ((BoxCollider2D)b).size) * 0.5f;
			return Math.Abs(ca.x - cb.x) < sum.x && Math.Abs(ca.y - cb.y) < sum.y;
		}
	}
}
