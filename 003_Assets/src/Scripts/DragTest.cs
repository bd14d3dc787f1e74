using UnityEngine;

public class DragTest : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public static GameObject FindParentWithTag(GameObject childObject, string tag)  {
		Transform t = childObject.transform;
		while (t.parent != null) {
			if (t.parent.tag == tag) {
				return t.parent.gameObject;
			}
			t = t.parent.transform;
		}
		return null; // Could not find a parent with given tag.
	}

	void OnMouseDown() {
		//when we pick up a component also pick up all the children, except the control block, reset tags

		GameObject parent = FindParentWithTag(gameObject, "MainControl");

		if (parent != null) {
			Transform[] Children = gameObject.GetComponentsInChildren<Transform>();
			foreach (Transform child in Children) {
				if (child.gameObject.tag == "Action") {
					parent.GetComponent<CodeBlockDrag>().myActionChildren.Remove(child.gameObject);
					child.gameObject.tag = "Dragging";
				}
			}


			//remove control blocks
			parent.GetComponent<CodeBlockDrag>().RemoveCodeBlocks();

			transform.SetParent (null);


		} else {
			Transform[] Children = gameObject.GetComponentsInChildren<Transform>();
			foreach (Transform child in Children) {
				if (child.gameObject.tag == "Action") {
					child.gameObject.tag = "Dragging";
					child.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
				}
			}
			gameObject.GetComponent<BoxCollider2D> ().enabled = true;

			transform.SetParent (null);
		}

	}

	void OnMouseDrag() {
		Vector2 tempPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		Vector2 targetPos = Camera.main.ScreenToWorldPoint (tempPos);
		transform.position = targetPos;

	}

	void OnMouseUp() {
		Transform[] Children = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform child in Children) {
			child.gameObject.tag = "Action";
			child.gameObject.GetComponent<BoxCollider2D> ().enabled = true;
		}

		transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, -5);
	}
}
