// Stand-in for Unity's physics (Physics, Physics2D, RaycastHit, RaycastHit2D) and the box physics behind it: each fixed
// step bodies move by their velocity, then the overlaps of enabled colliders on active objects (2D with 2D, 3D with
// 3D) send OnTrigger*/OnCollision* Enter, Stay and Exit; raycasts against the boxes; OnMouseDown/Drag/Up through
// Camera.main.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider hitCollider;
		internal float hitDistance;
		internal Vector3 hitPoint;

		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
		public float distance { get { return hitDistance; } }
		public Vector3 point { get { return hitPoint; } }
	}

	public struct RaycastHit2D
	{
		internal Collider2D hitCollider;
		internal float hitDistance;
		internal Vector3 hitPoint;

		public Collider2D collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
		public float distance { get { return hitDistance; } }
		public Vector2 point { get { return hitPoint; } }
	}

	// Casts ignore a collider the ray starts in, as the game's rays from an object's own position need.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, float.PositiveInfinity);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			var hits = new List<RaycastHit>();
			foreach (var h in PhysicsEngine.Cast(origin, direction, maxDistance, PhysicsEngine.DefaultLayers, false))
				hits.Add(new RaycastHit { hitCollider = (Collider)h.Item1, hitDistance = h.Item2, hitPoint = origin + direction.normalized * h.Item2 });
			return hits.ToArray();
		}
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return Raycast(origin, direction, float.PositiveInfinity, PhysicsEngine.DefaultLayers);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			Vector3 d = ((Vector3)direction).normalized;
			foreach (var h in PhysicsEngine.Cast(origin, direction, distance, layerMask, true))
				hits.Add(new RaycastHit2D { hitCollider = (Collider2D)h.Item1, hitDistance = h.Item2, hitPoint = (Vector3)origin + d * h.Item2 });
			return hits.ToArray();
		}
	}

	static class PhysicsEngine
	{
		internal const int DefaultLayers = ~(1 << 2);
		const float Gravity = -9.81f;
		const float Eps = 1e-4f;
		static readonly int[] axisOrder = { 1, 0, 2 };

		// An enabled collider on an active object, as this step sees it.
		sealed class Shape
		{
			internal Component collider;
			internal Bounds box;
			internal bool trigger;
			internal bool twoD;
			internal Component body;
		}

		static List<(Component, Component, bool)> contacts = new List<(Component, Component, bool)>();
		static GameObject mouseTarget;

		internal static void Reset()
		{
			contacts.Clear();
			mouseTarget = null;
		}

		// ---- boxes ----

		internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = t.lossyScale;
			Vector3 ws = Vector3.Scale(s, size);
			return new Bounds(t.position + Vector3.Scale(s, center), new Vector3(Math.Abs(ws.x), Math.Abs(ws.y), Math.Abs(ws.z)));
		}

		// The nearest body up the collider's parents.
		internal static T BodyOf<T>(Component c) where T : Component
		{
			for (Transform t = c.transform; t != null; t = t.parentValue)
			{
				T body = t.gameObject.GetComponent<T>();
				if (body != null)
					return body;
			}
			return null;
		}

		static Component BodyOfCollider(Component c)
		{
			return c is Collider2D ? (Component)BodyOf<Rigidbody2D>(c) : BodyOf<Rigidbody>(c);
		}

		internal static GameObject BodyObject(Component c)
		{
			Component body = BodyOfCollider(c);
			return body != null ? body.gameObject : c.gameObject;
		}

		static float Get(Vector3 v, int k)
		{
			return k == 0 ? v.x : k == 1 ? v.y : v.z;
		}

		static Vector3 With(Vector3 v, int k, float value)
		{
			if (k == 0)
				v.x = value;
			else if (k == 1)
				v.y = value;
			else
				v.z = value;
			return v;
		}

		// Whether the boxes overlap (margin < 0: by more than -margin) or touch (margin > 0) on x and y; on z (3D) they
		// only need to touch.
		static bool Overlap(Bounds a, Bounds b, bool twoD, float margin, int skipAxis = -1)
		{
			for (int k = 0; k < 3; k++)
			{
				if (k == skipAxis || (k == 2 && twoD))
					continue;
				float m = k == 2 ? Eps : margin;
				if (!(Get(a.min, k) < Get(b.max, k) + m && Get(b.min, k) < Get(a.max, k) + m))
					return false;
			}
			return true;
		}

		static bool Inside(Bounds b, Vector3 p, bool twoD)
		{
			for (int k = 0; k < (twoD ? 2 : 3); k++)
				if (Get(p, k) < Get(b.min, k) || Get(p, k) > Get(b.max, k))
					return false;
			return true;
		}

		static List<Shape> Shapes()
		{
			var shapes = new List<Shape>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					var c3 = c as Collider;
					var c2 = c as Collider2D;
					if (c.destroyed || (c3 == null || !c3.enabled) && (c2 == null || !c2.enabledValue))
						continue;
					var shape = new Shape { collider = c, twoD = c2 != null, body = BodyOfCollider(c) };
					if (shape.body is Rigidbody2D && !((Rigidbody2D)shape.body).simulated)
						continue;
					shape.box = c3 != null ? c3.WorldBox() : c2.WorldBox();
					shape.trigger = c3 != null ? c3.isTrigger : c2.isTrigger;
					shapes.Add(shape);
				}
			}
			return shapes;
		}

		// ---- moving ----

		static bool IsUnder(Transform t, Transform root)
		{
			for (; t != null; t = t.parentValue)
				if (ReferenceEquals(t, root))
					return true;
			return false;
		}

		// The solid colliders that stop the mover: not triggers, not its own, not switched out of collisions.
		static List<Shape> Solids(Component mover, bool twoD)
		{
			var solids = new List<Shape>();
			foreach (Shape s in Shapes())
			{
				if (s.trigger || s.twoD != twoD || IsUnder(s.collider.transform, mover.transform))
					continue;
				if (s.collider is CharacterController && !((CharacterController)s.collider).detectCollisions)
					continue;
				if (s.body is Rigidbody && !((Rigidbody)s.body).detectCollisions)
					continue;
				solids.Add(s);
			}
			return solids;
		}

		// Pushes the box out of the solids it already overlaps, each time along the shorter way out on x or y (a
		// character's overlap recovery); returns the motion made.
		internal static Vector3 PushOut(Component mover, Bounds box)
		{
			Vector3 done = Vector3.zero;
			foreach (Shape s in Solids(mover, false))
			{
				if (!Overlap(box, s.box, false, -Eps))
					continue;
				int axis = 0;
				float push = float.MaxValue;
				for (int k = 0; k < 2; k++)
				{
					float up = Get(s.box.max, k) - Get(box.min, k), down = Get(s.box.min, k) - Get(box.max, k);
					float d = up < -down ? up : down;
					if (Math.Abs(d) < Math.Abs(push))
					{
						axis = k;
						push = d;
					}
				}
				done = With(done, axis, Get(done, axis) + push);
				box.center = With(box.center, axis, Get(box.center, axis) + push);
			}
			return done;
		}

		// Moves the box by the motion axis by axis (y, x, then z), stopping at the solid boxes in the way; returns the
		// motion made, what it hit and where it was blocked.
		internal static Vector3 Sweep(Component mover, Bounds box, Vector3 motion, bool twoD, List<Component> hits, out CollisionFlags flags)
		{
			flags = CollisionFlags.None;
			List<Shape> solids = Solids(mover, twoD);
			Vector3 done = Vector3.zero;
			foreach (int k in axisOrder)
			{
				float d = Get(motion, k);
				if (d == 0f || (twoD && k == 2))
					continue;
				float dist = Math.Abs(d), sign = Math.Sign(d);
				Shape hit = null;
				foreach (Shape s in solids)
				{
					if (!Overlap(box, s.box, twoD, -Eps, k))
						continue;
					float gap = sign > 0 ? Get(s.box.min, k) - Get(box.max, k) : Get(box.min, k) - Get(s.box.max, k);
					if (gap >= -Eps && gap <= dist)
					{
						dist = Math.Max(0f, gap);
						hit = s;
					}
				}
				if (hit != null)
				{
					flags |= k != 1 ? CollisionFlags.Sides : sign < 0 ? CollisionFlags.Below : CollisionFlags.Above;
					if (hits != null)
						hits.Add(hit.collider);
				}
				done = With(done, k, sign * dist);
				box.center = With(box.center, k, Get(box.center, k) + sign * dist);
			}
			return done;
		}

		// Moves a body by its velocity for one step, a dynamic one stopped by solids (its velocity stops on that axis).
		static Vector3 MoveBody(Component body, Vector3 velocity, bool twoD, bool dynamic)
		{
			Vector3 motion = velocity * Time.fixedDeltaTime;
			if (motion.x == 0f && motion.y == 0f && motion.z == 0f)
				return velocity;
			Vector3 min = Vector3.zero, max = Vector3.zero;
			bool any = false;
			foreach (Shape s in dynamic ? Shapes() : new List<Shape>())
			{
				if (s.trigger || s.twoD != twoD || !ReferenceEquals(s.body, body))
					continue;
				min = any ? new Vector3(Math.Min(min.x, s.box.min.x), Math.Min(min.y, s.box.min.y), Math.Min(min.z, s.box.min.z)) : s.box.min;
				max = any ? new Vector3(Math.Max(max.x, s.box.max.x), Math.Max(max.y, s.box.max.y), Math.Max(max.z, s.box.max.z)) : s.box.max;
				any = true;
			}
			Vector3 moved = motion;
			if (any)
			{
				CollisionFlags flags;
				moved = Sweep(body, new Bounds((min + max) * 0.5f, max - min), motion, twoD, null, out flags);
				for (int k = 0; k < 3; k++)
					if (Math.Abs(Get(moved, k) - Get(motion, k)) > 1e-6f)
						velocity = With(velocity, k, 0f);
			}
			body.transform.position += moved;
			return velocity;
		}

		// ---- the fixed step ----

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					var rb2 = c as Rigidbody2D;
					if (rb2 != null && !rb2.destroyed && rb2.simulated && !rb2.sleeping)
					{
						Vector2 v = rb2.velocity;
						if (!rb2.isKinematic)
							v.y += Gravity * rb2.gravityScale * dt;
						rb2.velocity = MoveBody(rb2, v, true, !rb2.isKinematic);
					}
					var rb = c as Rigidbody;
					if (rb != null && !rb.destroyed && !rb.isKinematic)
					{
						Vector3 v = rb.velocity;
						if (rb.useGravity)
							v.y += Gravity * dt;
						rb.velocity = MoveBody(rb, v, false, true);
					}
				}
			}
			Contacts();
		}

		// Finds this step's overlaps, then sends Exit for the ended ones, Enter for the new ones, Stay for the others.
		static void Contacts()
		{
			List<Shape> shapes = Shapes();
			var old = new HashSet<(Component, Component, bool)>(contacts);
			var now = new List<(Component, Component, bool)>();
			for (int i = 0; i < shapes.Count; i++)
			{
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					if (a.twoD != b.twoD || ReferenceEquals(a.collider.gameObject, b.collider.gameObject) || (a.body != null && ReferenceEquals(a.body, b.body)))
						continue;
					bool trigger = a.trigger || b.trigger;
					if (!trigger && (a.collider is CharacterController || b.collider is CharacterController))
						continue;
					if (!Overlap(a.box, b.box, a.twoD, trigger ? -Eps : Eps))
						continue;
					now.Add(old.Contains((b.collider, a.collider, trigger)) ? (b.collider, a.collider, trigger) : (a.collider, b.collider, trigger));
				}
			}
			var current = new HashSet<(Component, Component, bool)>(now);
			List<(Component, Component, bool)> before = contacts;
			contacts = now;
			foreach (var c in before)
				if (!current.Contains(c))
					SendPair(c, "Exit");
			foreach (var c in now)
				SendPair(c, old.Contains(c) ? "Stay" : "Enter");
		}

		static void SendPair((Component, Component, bool) contact, string phase)
		{
			bool twoD = contact.Item1 is Collider2D;
			string message = (contact.Item3 ? "OnTrigger" : "OnCollision") + phase + (twoD ? "2D" : "");
			Deliver(contact.Item1, contact.Item2, message, contact.Item3, twoD);
			Deliver(contact.Item2, contact.Item1, message, contact.Item3, twoD);
		}

		// To the collider's object and, when its body is on another object, to that one too.
		static void Deliver(Component self, Component other, string message, bool trigger, bool twoD)
		{
			object arg = trigger ? other : twoD ? (object)new Collision2D(other) : new Collision(other);
			SendTo(self.gameObject, message, arg);
			GameObject bodyObject = BodyObject(self);
			if (!ReferenceEquals(bodyObject, self.gameObject))
				SendTo(bodyObject, message, arg);
		}

		// A message to every script of an active object, enabled or not, as Unity sends physics messages.
		internal static void SendTo(GameObject go, string message, object arg)
		{
			if (!go || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy)
					Messages.Send((MonoBehaviour)c, message, arg);
		}

		// ---- raycasts ----

		// The colliders the ray meets within maxDistance, nearest first; a 2D ray without direction finds those at its
		// origin.
		internal static List<(Component, float)> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, bool twoD)
		{
			var found = new List<(Component, float)>();
			Vector3 dir = direction.normalized;
			foreach (Shape s in Shapes())
			{
				if (s.twoD != twoD || (layerMask & (1 << s.collider.gameObject.layer)) == 0)
					continue;
				bool inside = Inside(s.box, origin, twoD);
				if (twoD && dir == Vector3.zero)
				{
					if (inside)
						found.Add((s.collider, 0f));
					continue;
				}
				float enter;
				if (!inside && Enter(s.box, origin, dir, twoD, out enter) && enter <= maxDistance)
					found.Add((s.collider, enter));
			}
			found.Sort((a, b) => a.Item2.CompareTo(b.Item2));
			return found;
		}

		// Where a ray from outside the box enters it (slab test).
		static bool Enter(Bounds box, Vector3 origin, Vector3 dir, bool twoD, out float enter)
		{
			float tMin = 0f, tMax = float.PositiveInfinity;
			for (int k = 0; k < (twoD ? 2 : 3); k++)
			{
				float o = Get(origin, k), d = Get(dir, k), lo = Get(box.min, k), hi = Get(box.max, k);
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi)
					{
						enter = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			enter = tMin;
			return tMin <= tMax;
		}

		// ---- the mouse (once a frame, before Update) ----

		internal static void MouseStep()
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseTarget = UnderMouse();
				SendTo(mouseTarget, "OnMouseDown", null);
			}
			else if (Input.GetMouseButton(0) && mouseTarget)
				SendTo(mouseTarget, "OnMouseDrag", null);
			if (Input.GetMouseButtonUp(0) && mouseTarget)
			{
				GameObject target = mouseTarget;
				mouseTarget = null;
				SendTo(target, "OnMouseUp", null);
			}
		}

		// The nearest collider (2D or 3D, triggers too) under the mouse, seen from Camera.main: its body's object or its own.
		static GameObject UnderMouse()
		{
			Camera cam = Camera.main;
			if (cam == null)
				return null;
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			Shape best = null;
			float bestDistance = float.PositiveInfinity;
			foreach (Shape s in Shapes())
			{
				if (s.collider.gameObject.layer == 2 || !Inside(s.box, ray.origin, true))
					continue;
				float distance = (s.twoD ? s.box.center.z : s.box.min.z) - ray.origin.z;
				if (!s.twoD && s.box.max.z >= ray.origin.z)
					distance = Math.Max(0f, distance);
				if (distance >= 0f && distance < bestDistance)
				{
					best = s;
					bestDistance = distance;
				}
			}
			return best == null ? null : BodyObject(best.collider);
		}
	}
}

namespace UnityEngine.Hosting
{
	public static partial class Host
	{
		static partial void ResetPhysics()
		{
			PhysicsEngine.Reset();
		}
	}
}
