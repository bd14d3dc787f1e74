using UnityEngine;

public class DragTestMain : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnMouseDown() {
		//when we pick up a component also pick up all the children, except the control block, reset tags

		Transform[] Children = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform child in Children) {
			if (child.gameObject.tag == "Action") {
				child.gameObject.tag = "Dragging";
			}
		}
		transform.SetParent (null);
	}

	void OnMouseDrag() {
		Vector2 tempPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		Vector2 targetPos = Camera.main.ScreenToWorldPoint (tempPos);
		transform.position = targetPos;
		transform.SetParent (null);


	}

	void OnMouseUp() {
		gameObject.tag = "MainControl";
		Transform[] Children = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform child in Children) {
			if (child.gameObject.tag == "Dragging") {
				child.gameObject.tag = "Action";
			}
		}

		transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, -5);
	}
}
