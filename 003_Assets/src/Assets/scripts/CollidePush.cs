using UnityEngine;

// Executes a push on Rigidbodies with a CharacterController
// - attach to CharacterController

// Typing 'public float' creates a variable to set in the editor
// The number after the '=' sign is the default value 

public class CollidePush : MonoBehaviour
{
	/// <summary>
	/// Speed given to a pushed body. Its velocity is replaced, not added to, so a move direction of
	/// (1,0,0) with 5 gives (5,0,0).
	/// </summary>
	public float pushPower = 5.0f;
	
	// executed when CharacterController has collided with a collider
	// - no collision event when hit point is inside controller
	// (usually when an object is off the ground and the controller is not)
	
	void OnControllerColliderHit(ControllerColliderHit hit)
	{		
		// Null when the collider has no Rigidbody on itself or a parent.
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// return value if the object is static, non-attached or kinematic
		//  (no change of velocity)
		if (body == null || body.isKinematic)
			return;
		
		// return value if the object is below the controller
		if (hit.moveDirection.y < -0.3f)
			return;
		
		// calculate the push direction from move direction
		Vector3 pushDir = new Vector3(hit.moveDirection.x,0.0f,hit.moveDirection.z);

		
		// apply the push
		body.velocity = pushDir * pushPower;
	}
}
