/*
 * Acts as the 2D recycle bin. When a draggable object's collider enters its trigger, it shows the
 * open sprite and sets that object's touchedRecycle, and leaving the trigger undoes both.
 * ObjectDraggable reads the flag at drag end and calls TriggeredOff to close the bin.
 */
using UnityEngine;
using UnityEngine.UI;

public class Recycle2D : MonoBehaviour
{
	public Sprite closed;
	public Sprite open;

	// Use this for initialization
	void Start ()
	{
		
	}

	public void TriggeredOff()
	{
		GetComponent<Image>().sprite = closed;
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		print ("hit trash");
	    // Entry is ignored while the right mouse button is held. The ObjectDraggable is looked up
	    // on the collider's object or its parents. Collisions set the flag but leave the sprite
	    // alone.
	    if (other.gameObject.GetComponentInParent<ObjectDraggable>() && !Input.GetMouseButton(1)) 
	    {
			GetComponent<Image>().sprite = open;
			other.gameObject.GetComponentInParent<ObjectDraggable>().touchedRecycle = true;
	    }
	}

	void OnTriggerExit2D(Collider2D other)
	{
	    if (other.gameObject.GetComponentInParent<ObjectDraggable>())
	    {
			GetComponent<Image>().sprite = closed;
			other.gameObject.GetComponentInParent<ObjectDraggable>().touchedRecycle = false;
	    }
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
	    if (coll.gameObject.GetComponentInParent<ObjectDraggable>())
	    {
			coll.gameObject.GetComponentInParent<ObjectDraggable>().touchedRecycle = true;
	    }
	}

	void OnCollisionExit2D(Collision2D coll)
	{
	    if (coll.gameObject.GetComponentInParent<ObjectDraggable>())
	    {
			coll.gameObject.GetComponentInParent<ObjectDraggable>().touchedRecycle = false;
	    }
	}
}
