/*
 * Hides the Loop mesh while this box is shown and shows it again on close, unless ignoreDisable is
 * set.
 */
using UnityEngine;

public class NotificationBox : MonoBehaviour
{
	public GameObject Loop;
	public bool ignoreDisable;

	void OnEnable ()
	{
		Loop.GetComponent<MeshRenderer> ().enabled = false;
	}

	void OnDisable ()
	{
		if (!ignoreDisable) {
			Loop.GetComponent<MeshRenderer> ().enabled = true;
		}
	}
}
