/*
 * Sets touchedRecycle in 3D physics the same way Recycle2D does: a trigger entry or collision by
 * an object with ObjectDraggable on itself or a parent sets the flag, and the matching exit clears
 * it. There are no sprite changes and no right-button check.
 */
using UnityEngine;

public class Recycle3D : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	void OnTriggerEnter(Collider other) 
	{
	    if (other.gameObject.GetComponentInParent<ObjectDraggable>())
	    {
			other.gameObject.GetComponentInParent<ObjectDraggable>().touchedRecycle = true;
	    }
	}

	void OnTriggerExit(Collider other)
	{
	    if (other.gameObject.GetComponentInParent<ObjectDraggable>())
	    {
			other.gameObject.GetComponentInParent<ObjectDraggable>().touchedRecycle = false;
	    }
	}

	void OnCollisionEnter(Collision coll)
	{
	    if (coll.gameObject.GetComponentInParent<ObjectDraggable>())
	    {
			coll.gameObject.GetComponentInParent<ObjectDraggable>().touchedRecycle = true;
	    }
	}

	void OnCollisionExit(Collision coll)
	{
	    if (coll.gameObject.GetComponentInParent<ObjectDraggable>())
	    {
			coll.gameObject.GetComponentInParent<ObjectDraggable>().touchedRecycle = false;
	    }
	}
}
