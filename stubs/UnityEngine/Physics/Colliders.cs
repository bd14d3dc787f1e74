// Stand-in for Unity's colliders as axis-aligned boxes that follow the transform's position and scale (rotation
// ignored): BoxCollider, CharacterController (whose Move stops at solid boxes) and the other 3D shapes (a unit box
// scaled by the object), BoxCollider2D and PolygonCollider2D; and what the collision messages carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public float contactOffset { get; set; } = 0.01f;
		public Bounds bounds { get { return WorldBox(); } }
		public Rigidbody attachedRigidbody { get { return PhysicsEngine.BodyOf<Rigidbody>(this); } }

		internal virtual Bounds WorldBox()
		{
			return PhysicsEngine.Box(transform, Vector3.zero, Vector3.one);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds WorldBox()
		{
			return PhysicsEngine.Box(transform, center, size);
		}
	}

	public class CapsuleCollider : Collider
	{
	}

	public class SphereCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
	}

	public class CharacterController : Collider
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		public float skinWidth { get; set; } = 0.08f;
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public bool detectCollisions { get; set; } = true;
		public CollisionFlags collisionFlags { get; private set; }

		internal override Bounds WorldBox()
		{
			return PhysicsEngine.Box(transform, center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f));
		}

		// Steps out of the solid 3D colliders it stands in, then moves axis by axis, stopped by those in the way; tells
		// where it was blocked.
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || destroyed || !gameObject.activeInHierarchy)
				return CollisionFlags.None;
			var hits = new List<Component>();
			CollisionFlags flags;
			transform.position += PhysicsEngine.PushOut(this, WorldBox());
			transform.position += PhysicsEngine.Sweep(this, WorldBox(), motion, false, hits, out flags);
			collisionFlags = flags;
			foreach (Component hit in hits)
				PhysicsEngine.SendTo(gameObject, "OnControllerColliderHit", new ControllerColliderHit((Collider)hit, motion.normalized));
			return flags;
		}
	}

	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		CollidedSides = 1,
		Above = 2,
		CollidedAbove = 2,
		Below = 4,
		CollidedBelow = 4
	}

	public class ControllerColliderHit
	{
		internal ControllerColliderHit(Collider collider, Vector3 moveDirection)
		{
			this.collider = collider;
			this.moveDirection = moveDirection;
		}

		public Collider collider { get; private set; }
		public Vector3 moveDirection { get; private set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public bool usedByEffector { get; set; }
		public float density { get; set; } = 1f;
		public Vector2 offset { get; set; }
		public Bounds bounds { get { return WorldBox(); } }

		internal virtual Bounds WorldBox()
		{
			return PhysicsEngine.Box(transform, offset, Vector2.one);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override Bounds WorldBox()
		{
			return PhysicsEngine.Box(transform, offset, size);
		}
	}

	public class PolygonCollider2D : Collider2D
	{
	}

	// The other side of a collision: its Rigidbody's object, or the collider's own.
	public class Collision
	{
		internal Collision(Component other) { gameObject = PhysicsEngine.BodyObject(other); }

		public GameObject gameObject { get; private set; }
	}

	public class Collision2D
	{
		internal Collision2D(Component other) { gameObject = PhysicsEngine.BodyObject(other); }

		public GameObject gameObject { get; private set; }
	}
}
