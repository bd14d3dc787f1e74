/*
 * A tutorial pointer that glides from a start position to a target over lerpTime seconds, and can
 * loop by fading out and starting over. MovePointerTo stores the request, converts a world target
 * to screen space, and arms FixedUpdate to advance the lerp. When a repeating move ends, FadeTo
 * fades the CanvasGroup to zero and then calls MovePointerTo again with the stored arguments. A
 * new call in the meantime sets newStart, which cancels the fade and restores full alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoveTutPointer : MonoBehaviour
{
	public bool canMove;
	public bool allStop;
	bool newStart;
	public Vector3 startPos;
	public Vector3 endPos;
	public float lerpTime;
	float currentLerpTime;
	public GameObject myParent;

	GameObject receivedDestination;
	Vector3 receivedStart;
	float receivedSpeed;
	bool receivedisUI;
	bool receivedRepeat;

	// Use this for initialization
	void Start ()
	{
    }

	private void FixedUpdate ()
	{
		if (canMove && !allStop) {
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				canMove = false;

				if (receivedRepeat) {
					print ("begin repeat " + newStart);
					// Clearing newStart lets FadeTo tell this loop apart from a fresh
					// MovePointerTo call made while it runs.
					newStart = false;
					StartCoroutine (FadeTo (0, 1.5f));
				}

			}

			// With lerpTime 2 and 0.5 seconds elapsed, perc is 0.25 and the pointer sits a quarter
			// of the way to endPos; the clamp above makes the last step land exactly on endPos.
			float perc = currentLerpTime / lerpTime;
			transform.position = Vector3.Lerp (startPos, endPos, perc);
		}
	}

	IEnumerator FadeTo (float aValue, float aTime)
	{
		float alpha = GetComponent<CanvasGroup> ().alpha;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)  {
			if (!newStart) {
				GetComponent<CanvasGroup> ().alpha = (Mathf.Lerp (alpha, aValue, t));
			} else {
				GetComponent<CanvasGroup> ().alpha = 1;
			}
			yield return null;

		}

		if (!newStart) {
			MovePointerTo (receivedDestination, receivedStart, receivedSpeed, receivedisUI, receivedRepeat);
		} else {
			GetComponent<CanvasGroup> ().alpha = 1;
		}


		yield return null;
	}


	public void MovePointerTo (GameObject destinationGO,Vector3 aStartPos, float speed, bool isUI, bool repeat)
	{
		print ("move pointer called");
		newStart = true;
		GetComponent<CanvasGroup> ().alpha = 1;
		receivedDestination = destinationGO;
		receivedSpeed = speed;
		receivedisUI = isUI;
		receivedStart = aStartPos;
		receivedRepeat = repeat;

		transform.position = aStartPos;
		GetComponent<CanvasGroup> ().alpha = 1;

		Vector3 targetPos;

		if (!receivedisUI) {
			targetPos = Camera.main.WorldToScreenPoint (receivedDestination.transform.position);

			// For Player-tagged targets the pointer aims at the center of a child BoxCollider2D
			// rather than the object's origin.
			if (destinationGO.tag == "Player") {
				Vector3 bodyPos = destinationGO.GetComponentInChildren<BoxCollider2D> ().bounds.center;
				targetPos = Camera.main.WorldToScreenPoint (bodyPos);
			}
		} else {
			targetPos = receivedDestination.transform.position;
		}

		lerpTime = receivedSpeed;
		startPos = transform.position;
		endPos = targetPos;
		currentLerpTime = 0;
		allStop = false;
		canMove = true;
	}


}
