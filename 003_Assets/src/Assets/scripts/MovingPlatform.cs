/*
 * Carries Player-tagged objects by parenting them to the platform while it can move, and drops
 * them when it lands on Ground. Landing zeros and sleeps its Rigidbody2D and records stopPosition.
 * Leaving Ground turns carrying back on and re-parents the passengers still listed.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
	Vector3 stopPosition;
	Vector3 playerPos;
	public bool canAddPassengers = true;
	public List<GameObject> myPassengers = new List<GameObject> ();

	private void Start ()
	{
		
	}
		
	private void FixedUpdate ()
	{
		
	}

	void AddPassengers ()
	{
		if (canAddPassengers) {
			foreach (GameObject obj in myPassengers) {
				print ("added" + obj.gameObject.name);
				obj.transform.SetParent (this.transform);
			}
		}
	}

	void RemovePassengers ()
	{
		foreach (GameObject obj in myPassengers) {
			print ("removed" + obj.gameObject.name);
			obj.transform.parent = null;
		}
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		if (canAddPassengers) {
			if (coll.gameObject.tag == "Player") {
				myPassengers.Add (coll.gameObject);
				AddPassengers ();
			}

			if (coll.gameObject.tag == "Ground") {
				canAddPassengers = false;
				stopPosition = gameObject.transform.position;
				GetComponent<Rigidbody2D> ().velocity = Vector3.zero;
				GetComponent<Rigidbody2D> ().Sleep ();
				// Passengers stay in myPassengers after landing, so they are parented again if the
				// platform later leaves Ground.
				RemovePassengers ();
			}
		}
	}

	void OnCollisionExit2D (Collision2D coll)
	{
		if (coll.gameObject.tag == "Player") {
			myPassengers.Remove (coll.gameObject);
			// The player is unparented only if this platform is still its parent, so a player
			// already under another object is left there.
			if (coll.gameObject.transform.parent == transform) {
				coll.gameObject.transform.parent = null;
			}
		}

		if (coll.gameObject.tag == "Ground") {
			canAddPassengers = true;
			AddPassengers ();
		}
	}

	void OnCollisionStay2D (Collision2D coll)
	{
		if (coll.gameObject.tag == "Ground") {
			canAddPassengers = false;
			print (canAddPassengers);
		}
	}
}
