/*
 * Each DragMode call flips dragModeActive and raises the static enterDragMode or exitDragMode
 * event. The event is skipped when it has no subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragBtn : MonoBehaviour {
	public bool dragModeActive = false;
	public delegate void DragModeEventHandler();
	public static event DragModeEventHandler enterDragMode;
	public static event DragModeEventHandler exitDragMode;

		// Use this for initialization
	void Start () {

		
	}

	public void DragMode(){
		if (dragModeActive) {
			dragModeActive = false;
			if (exitDragMode != null) {
				exitDragMode ();
			}
		} else {
			dragModeActive = true;
			if (enterDragMode != null) {
				enterDragMode ();
			}
		}
	}
}
