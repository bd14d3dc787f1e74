using UnityEngine;

public class PointTo : MonoBehaviour
{
	public Transform Target;
	public float RotationSpeed;

	private Quaternion _lookRotation;
	private Vector3 _direction;

	float t;

	void Update ()
	{
		//find the vector pointing from our position to the target
		_direction = (Target.position - transform.position).normalized;

		//create the rotation we need to be in to look at the target
		_lookRotation = Quaternion.LookRotation(_direction);

		//rotate us over time according to speed until we are in the required rotation

		_lookRotation.x = 0;
		// Keeping only z and w limits the turn to the z axis.
		_lookRotation.y = 0;
		// Moves a fraction Time.deltaTime * RotationSpeed of the way each frame. For example,
		// speed 5 at 60 fps gives about 8%, and a fraction of 1 or more snaps.
		transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
	}
}
