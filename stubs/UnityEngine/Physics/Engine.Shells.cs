// SHELL: signatures only, to be replaced by the area's real stand-in code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; }
		public static Camera main { get; set; }
		public Ray ScreenPointToRay(Vector3 a0) { return default(Ray); }
		public Vector3 ScreenToWorldPoint(Vector3 a0) { return default(Vector3); }
		public Vector3 WorldToScreenPoint(Vector3 a0) { return default(Vector3); }
		public Vector3 WorldToViewportPoint(Vector3 a0) { return default(Vector3); }
	}

	public class CapsuleCollider : Collider
	{

	}

	public class CharacterController : Collider
	{
		public bool detectCollisions { get; set; }
		public float height { get; set; }
		public float radius { get; set; }
		public float skinWidth { get; set; }
		public float slopeLimit { get; set; }
		public float stepOffset { get; set; }
		public CollisionFlags collisionFlags { get; set; }
		public CollisionFlags Move(Vector3 a0) { return default(CollisionFlags); }
		public Vector3 center { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; }
		public bool isTrigger { get; set; }
		public float contactOffset { get; set; }
		public Bounds bounds { get; set; }
		public Rigidbody attachedRigidbody { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public bool usedByEffector { get; set; }
		public float density { get; set; }
		public Bounds bounds { get; set; }
		public Vector2 offset { get; set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; set; }
	}

	public class Collision2D
	{
		public GameObject gameObject { get; set; }
	}

	public enum CollisionDetectionMode
	{
		None
	}

	public enum CollisionDetectionMode2D
	{
		None
	}

	public enum CollisionFlags
	{
		CollidedAbove
	}

	public class ConstantForce : Behaviour
	{

	}

	public class ControllerColliderHit
	{
		public Collider collider { get; set; }
		public Vector3 moveDirection { get; set; }
	}

	public enum ForceMode
	{
		Force
	}

	public class MeshCollider : Collider
	{

	}

	public static class Physics
	{
		public static bool Raycast(Ray a0, RaycastHit a1) { return default(bool); }
		public static RaycastHit[] RaycastAll(Vector3 a0, Vector3 a1, float a2) { return default(RaycastHit[]); }
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 a0, Vector2 a1, float a2, int a3) { return default(RaycastHit2D); }
		public static RaycastHit2D Raycast(Vector2 a0, Vector2 a1) { return default(RaycastHit2D); }
		public static RaycastHit2D[] RaycastAll(Vector2 a0, Vector2 a1, float a2, int a3) { return default(RaycastHit2D[]); }
	}

	public class PolygonCollider2D : Collider2D
	{

	}

	public struct RaycastHit
	{
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get; set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
	}

	public class Rigidbody : Component
	{
		public bool detectCollisions { get; set; }
		public bool freezeRotation { get; set; }
		public bool isKinematic { get; set; }
		public bool useConeFriction { get; set; }
		public bool useGravity { get; set; }
		public float angularDrag { get; set; }
		public float drag { get; set; }
		public float mass { get; set; }
		public float maxAngularVelocity { get; set; }
		public float maxDepenetrationVelocity { get; set; }
		public float sleepThreshold { get; set; }
		public int solverIterations { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Quaternion inertiaTensorRotation { get; set; }
		public Quaternion rotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 inertiaTensor { get; set; }
		public Vector3 position { get; set; }
		public Vector3 velocity { get; set; }
		public void AddForce(Vector3 a0, ForceMode a1) { }
	}

	public class Rigidbody2D : Component
	{
		public bool freezeRotation { get; set; }
		public bool isKinematic { get; set; }
		public bool simulated { get; set; }
		public bool useAutoMass { get; set; }
		public float angularDrag { get; set; }
		public float angularVelocity { get; set; }
		public float drag { get; set; }
		public float gravityScale { get; set; }
		public float inertia { get; set; }
		public float mass { get; set; }
		public float rotation { get; set; }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public RigidbodyInterpolation2D interpolation { get; set; }
		public RigidbodySleepMode2D sleepMode { get; set; }
		public Vector2 centerOfMass { get; set; }
		public Vector2 position { get; set; }
		public Vector2 velocity { get; set; }
		public void Sleep() { }
	}

	public enum RigidbodyConstraints
	{
		None
	}

	public enum RigidbodyConstraints2D
	{
		None
	}

	public enum RigidbodyInterpolation
	{
		None
	}

	public enum RigidbodyInterpolation2D
	{
		None
	}

	public enum RigidbodySleepMode2D
	{
		None
	}

	public class SphereCollider : Collider
	{

	}
}
namespace UnityEngine
{
	static class PhysicsEngine
	{
		internal static void Step() { }
		internal static void MouseStep() { }
	}
}
