// Stand-in for Unity's Rigidbody and Rigidbody2D: the state the game and its save serialisers read and write; each
// fixed step the physics step moves a body by its velocity (gravity added), stopping it at solid colliders.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public bool detectCollisions { get; set; } = true;
		public bool useConeFriction { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		public float maxDepenetrationVelocity { get; set; } = 1e32f;
		public float sleepThreshold { get; set; } = 0.005f;
		public int solverIterations { get; set; } = 6;
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 inertiaTensor { get; set; } = Vector3.one;
		public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force * (Time.fixedDeltaTime / mass);
		}
	}

	public class Rigidbody2D : Component
	{
		Vector2 m_velocity;
		internal bool sleeping;

		// Setting the velocity wakes a sleeping body.
		public Vector2 velocity
		{
			get { return m_velocity; }
			set { m_velocity = value; sleeping = false; }
		}

		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float inertia { get; set; }
		public bool isKinematic { get; set; }
		public bool simulated { get; set; } = true;
		public bool useAutoMass { get; set; }
		public bool freezeRotation { get; set; }
		public Vector2 centerOfMass { get; set; }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public RigidbodyInterpolation2D interpolation { get; set; }
		public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set
			{
				Vector3 e = transform.eulerAngles;
				transform.eulerAngles = new Vector3(e.x, e.y, value);
			}
		}

		public void Sleep()
		{
			sleeping = true;
		}
	}

	public class ConstantForce : Behaviour
	{
	}

	public enum ForceMode
	{
		Force = 0
	}

	public enum CollisionDetectionMode
	{
		Discrete = 0
	}

	public enum CollisionDetectionMode2D
	{
		Discrete = 0
	}

	public enum RigidbodyConstraints
	{
		None = 0
	}

	public enum RigidbodyConstraints2D
	{
		None = 0
	}

	public enum RigidbodyInterpolation
	{
		None = 0
	}

	public enum RigidbodyInterpolation2D
	{
		None = 0
	}

	public enum RigidbodySleepMode2D
	{
		NeverSleep = 0,
		StartAwake = 1
	}
}
