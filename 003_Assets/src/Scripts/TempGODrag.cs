/*
 * Drags this object with the mouse, keeping its depth from the camera and the offset at which it
 * was grabbed.
 */
using UnityEngine;
 
public class TempGODrag : MonoBehaviour {
	private Vector3 screenPoint;
	private Vector3 offset;
	
	void OnMouseDown() {

		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

		// Stores the gap between the object and the cursor's world point at that depth, so the
		// object keeps its grab point instead of jumping its centre to the cursor.
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
	}
 
	void OnMouseDrag() {

		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;

		transform.position = curPosition;
		
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
