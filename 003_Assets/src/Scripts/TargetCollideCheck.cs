/*
 * Moves this object down 20 units on each physics step where it overlaps a collider tagged
 * MainControl or Action while canMove is set. touchingBlock records whether the last overlapping
 * collider matched.
 */
using UnityEngine;

public class TargetCollideCheck : MonoBehaviour {

	public bool touchingBlock;
	public bool canMove;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Leaving any trigger clears canMove, so the pushing stops until other code sets it again.
	/// </summary>
	void OnTriggerExit2D(Collider2D other)
	{
		canMove = false;
	}

	public void PushDown()
	{
		float newY = transform.position.y - 20f;
		transform.position = new Vector3 (transform.position.x, newY, transform.position.z);
		print ("I pushed down");
	}


	void OnTriggerStay2D(Collider2D collider)
	{
		if(canMove)
		{
			if (collider.tag == "MainControl" || collider.tag == "Action") {
				touchingBlock = true;
				float newY = transform.position.y - 20f;
				transform.position = new Vector3 (transform.position.x, newY, transform.position.z);
			} else {
				touchingBlock = false;
			}
		}
	}



}
