/*
 * Moves a rigidbody from the Horizontal and Vertical input axes on the plane chosen by `Axis`.
 * Each physics step adds a force, scaled by `PlayerSpeed`.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D.Platformer
{
	[RequireComponent(typeof(BoxCollider))]
	[RequireComponent(typeof(Rigidbody))]
	public class PlayerController : MonoBehaviour 
	{
		public MovementAxis Axis;
		public float PlayerSpeed = 5.5f;
		
		Vector3 _targetVelocity = Vector3.zero;
		
		void FixedUpdate () 
		{
			switch(Axis)
			{
			// XY maps the axes to x and y. XZ maps them to x and z. YZ maps Vertical to y and
			// Horizontal to z.
			case MovementAxis.XY:
				_targetVelocity = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
				break;
			case MovementAxis.XZ:
				_targetVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
				break;
			case MovementAxis.YZ:
				_targetVelocity = new Vector3(0, Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"));
				break;
			}
			
			// The result is applied as a force, not set as velocity, so actual speed also depends
			// on mass and drag.
			_targetVelocity *= PlayerSpeed;
			
			// Apply a force that attempts to reach our target velocity
			GetComponent<Rigidbody>().AddForce(_targetVelocity, ForceMode.Force);
			
		}
	}
}
