// Stand-in for Unity's 2D physics: plain but real. Bodies move by velocity with gravity, solid boxes are
// pushed out of static solids, triggers and collisions send their messages; casts are box tests. Own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezeAll = 7 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1, mass = 1;
		public RigidbodyConstraints2D constraints;
		public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset, size = new Vector2(1, 1);
		internal Rigidbody2D Body()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody2D>() is Rigidbody2D b) return b;
			return null;
		}
		internal Vector2 Center => transform.TransformPoint(offset);
		internal Vector2 Half
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
			}
		}
	}

	public class BoxCollider2D : Collider2D { }
	public class PolygonCollider2D : Collider2D { }

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider.transform;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>(), touches = new HashSet<(Collider2D, Collider2D)>();
		const float Skin = 0.01f;

		static List<Collider2D> All() => Engine.objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();

		static bool Overlap(Vector2 c1, Vector2 h1, Vector2 c2, Vector2 h2, float skin) =>
			Math.Abs(c1.x - c2.x) < h1.x + h2.x + skin && Math.Abs(c1.y - c2.y) < h1.y + h2.y + skin;

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			var all = All();
			var bodyOf = all.ToDictionary(c => c, c => c.Body());
			var statics = all.Where(c => !c.isTrigger && bodyOf[c] == null).ToList();
			foreach (var body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
			{
				var v = body.velocity;
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) == 0) v.y -= 9.81f * body.gravityScale * dt; else v.y = 0;
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
				body.transform.position += (Vector3)(v * dt);
				// Each body is pushed out of static solids only; two moving bodies pass through
				// each other, unlike Unity, which also separates them.
				foreach (var own in all.Where(c => !c.isTrigger && bodyOf[c] == body))
					foreach (var wall in statics)
					{
						Vector2 a = own.Center, ha = own.Half, b = wall.Center, hb = wall.Half;
						float px = ha.x + hb.x - Math.Abs(a.x - b.x), py = ha.y + hb.y - Math.Abs(a.y - b.y);
						if (px <= 0 || py <= 0) continue;
						if (px < py)
						{
							float s = a.x < b.x ? -1 : 1;
							body.transform.position += new Vector3(s * px, 0, 0);
							if (v.x * s < 0) v.x = 0;
						}
						else
						{
							float s = a.y < b.y ? -1 : 1;
							body.transform.position += new Vector3(0, s * py, 0);
							if (v.y * s < 0) v.y = 0;
						}
					}
				body.velocity = v;
			}
			var nowTriggers = new HashSet<(Collider2D, Collider2D)>();
			var nowTouches = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					var ba = bodyOf[a];
					var bb = bodyOf[b];
					if ((ba == null && bb == null) || ba == bb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!Overlap(a.Center, a.Half, b.Center, b.Half, trigger ? 0 : Skin)) continue;
					(trigger ? nowTriggers : nowTouches).Add((a, b));
				}
			foreach (var p in nowTriggers) Send(p, triggers.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D", false);
			foreach (var p in triggers.Where(p => !nowTriggers.Contains(p)).ToList()) Send(p, "OnTriggerExit2D", false);
			// Only the Enter and Exit collision messages are sent, unlike Unity, which also sends
			// OnCollisionStay2D on each step while the contact lasts.
			foreach (var p in nowTouches.Where(p => !touches.Contains(p))) Send(p, "OnCollisionEnter2D", true);
			foreach (var p in touches.Where(p => !nowTouches.Contains(p)).ToList()) Send(p, "OnCollisionExit2D", true);
			triggers = nowTriggers;
			touches = nowTouches;
		}

		static void Send((Collider2D a, Collider2D b) p, string message, bool collision)
		{
			Deliver(p.a, p.b, message, collision);
			Deliver(p.b, p.a, message, collision);
		}

		static void Deliver(Collider2D self, Collider2D other, string message, bool collision)
		{
			if (self.destroyed || !self.gameObject.activeInHierarchy) return;
			object arg = collision ? new Collision2D { collider = other } : (object)other;
			var targets = new List<GameObject> { self.gameObject };
			var body = self.Body();
			if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
			foreach (var go in targets)
				foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
					Engine.Call(m, message, arg);
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			// Only tests overlap at the origin with a small margin, ignoring angle, direction and
			// distance, unlike Unity, which sweeps the box along the direction.
			var hit = All().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(origin, size / 2, c.Center, c.Half, Skin));
			return new RaycastHit2D { collider = hit, point = origin };
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var best = new RaycastHit2D { distance = float.MaxValue };
			Vector2 d = ((Vector3)direction).normalized;
			foreach (var c in All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				Vector2 lo = c.Center - c.Half, hi = c.Center + c.Half;
				float tmin = 0, tmax = distance;
				if (!Slab(origin.x, d.x, lo.x, hi.x, ref tmin, ref tmax) || !Slab(origin.y, d.y, lo.y, hi.y, ref tmin, ref tmax)) continue;
				if (tmin < best.distance) best = new RaycastHit2D { collider = c, distance = tmin, point = origin + d * tmin };
			}
			return best.collider != null ? best : default;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-6f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			tmin = Math.Max(tmin, Math.Min(t1, t2));
			tmax = Math.Min(tmax, Math.Max(t1, t2));
			return tmin <= tmax;
		}
	}
}
