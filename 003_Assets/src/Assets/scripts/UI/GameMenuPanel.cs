/*
 * Slides a menu panel between two anchor positions, and hides it again once the pointer has been
 * away for five seconds. SetUpPanel runs 1.5 seconds after Start, caches both positions and resets
 * the state. DisplayMenu toggles the panel, while DisplayMenuTutorial only moves it toward the
 * requested state. Both set a start and end point, and Update moves the panel linearly between
 * them over lerpTime.
 */
using UnityEngine;

public class GameMenuPanel : MonoBehaviour 
{
	bool running = false;
	float currentLerpTime;
	public Transform panelOffPos;
	public Transform panelOnPos;

	private Vector3 offPos;
	private Vector3 showPos;
	private Vector3 startPos;
	private Vector3 endPos;
	float lerpTime = 0.5f;
	private bool isShowing = false;
	private float openTime;
	private bool isTiming = false;

	// Use this for initialization
	void Start () 
	{
		Invoke("SetUpPanel",1.5f);

	}

	public void SetUpPanel()
	{
		offPos = panelOffPos.position;
		showPos = panelOnPos.position;
		transform.position = offPos;
		isShowing = false;
		isTiming = false;
		currentLerpTime = 0.0f;
		running = false;
	}

	public void PointerLeaves(){
		openTime = Time.time;
		// The timer only starts if the menu is showing when the pointer leaves.
		isTiming = isShowing;

	}

	public void PointerEnters(){
		isTiming = false;
	}

	void Update () 
	{
		// Opening the menu also starts the timer, so an open menu the pointer never enters closes
		// after five seconds.
		if (isTiming == true && Time.time - openTime > 5f) {
			isTiming = false;
			DisplayMenu ();
		}
		if (running) 
		{
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) 
			{
				// Clamping makes the last frame land exactly on endPos; e.g. at 0.6 s the fraction
				// is 1, not 1.2.
				currentLerpTime = lerpTime;
				running = false;
			} 
			float perc = currentLerpTime / lerpTime;
			transform.position = Vector3.Lerp (startPos, endPos, perc);
		}
	}

	public void DisplayMenu()
	{
		if(isShowing){
			isTiming = false;
			startPos = transform.position;
			endPos = offPos;
		}
		else{
			startPos = transform.position;
			endPos = showPos;
			openTime = Time.time;
			isTiming = true;
		}
		isShowing = !isShowing;
		currentLerpTime = 0.0f;
		running = true;
	}

	public void DisplayMenuTutorial(bool shouldShow)
	{
		if(isShowing && shouldShow == false){
			isTiming = false;
			startPos = transform.position;
			endPos = offPos;
			isShowing = !isShowing;
			currentLerpTime = 0.0f;
			running = true;
		}
		else if(isShowing == false){
			if(shouldShow == true)
			{
				startPos = transform.position;
				endPos = showPos;
				isShowing = !isShowing;
				currentLerpTime = 0.0f;
				running = true;
			}
		}
	}
}
