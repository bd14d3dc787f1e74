/*
 * Attaches a player to a moving object it stands on, so the player rides along as a child of that
 * object. After a two-second delay, each physics step casts a ray straight down. If the ray hits
 * an object tagged "MovingObject" close enough, that object becomes the `PlayerInput.myCarrier`
 * and the player's parent. `PlayerInput` then treats a non-null carrier as being on the ground.
 * Otherwise the player goes back under `playerParent` and the carrier is cleared.
 */
using UnityEngine;

public class ObjectGrabber : MonoBehaviour
{
    public LayerMask mask;	
	public bool canStart;

	public Transform playerParent;

	void AllowStart()
	{
		canStart = true;
	}

	void Start()
	{
		// `canStart` stays false for two seconds, so `FixedUpdate` does nothing until `AllowStart`
		// runs.
		Invoke("AllowStart", 2.0f);
	}

	void FixedUpdate()
	{
		if(canStart)
		{
			Vector3 pos = new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z);
			Vector3 fwd = transform.TransformDirection(Vector2.down) * 5.0f;
			// The ray starts one unit above the pivot and reaches five units down, to one unit
			// below the pivot.
			RaycastHit[] hitDown = Physics.RaycastAll(pos, Vector2.down, 5.0f);

			if (hitDown.Length > 0 && GetComponent<PlayerInput>())
			{
				foreach(RaycastHit hitD in hitDown)
				{
					// With the origin one unit up, a distance under 0.95 means the hit lies more
					// than 0.05 above the pivot.
					if (hitD.distance < 0.95)
					{				
						// A carrier is taken only while `jumpHeight` is 0. Hits are checked in the
						// order `RaycastAll` returns them, and the first match ends the loop.
						if(hitD.collider.tag=="MovingObject" && GetComponent<PlayerInput>().jumpHeight==0.0f)
						{
							GetComponent<PlayerInput>().myCarrier = hitD.collider.gameObject;
							// A stopped player gets a `BoxCollider` instead of its
							// `CharacterController`. A moving one keeps the controller.
							if(GetComponent<PlayerInput>().runSpeed==0.0f)
							{
								GetComponent<CharacterController>().enabled = false;
								GetComponent<BoxCollider>().enabled = true;
							}
							else
							{
								GetComponent<CharacterController>().enabled = true;
								GetComponent<BoxCollider>().enabled = false;
							}
							transform.SetParent(hitD.collider.transform);
							break;
						}
						else
						{
							// A hit that does not qualify resets the parent, but a later hit in
							// the same loop can still attach.
							transform.parent = playerParent;
							GetComponent<PlayerInput>().myCarrier = null;
						}
					}
					else
					{
						transform.parent = playerParent;
						GetComponent<PlayerInput>().myCarrier = null;
					}
				}
			}
			else
			{
				transform.parent = playerParent;
				if(GetComponent<PlayerInput>())
				{
					GetComponent<PlayerInput>().myCarrier = null;
				}
			}
		}
	}
}
