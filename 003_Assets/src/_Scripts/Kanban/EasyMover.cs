/*
 * Moves the object back and forth between firstPos and a second point offset by horizontalChange
 * and verticalChange. After 1.5 s it heads from wherever it stands to the second point over
 * lerpTime, then each finished leg flips onLeft and Direction sends it toward the other end.
 */
using UnityEngine;

public class EasyMover : MonoBehaviour {

	public Vector3 firstPos;
	private Vector3 secondPos;

	private Vector3 startPos;
	private Vector3 endPos;
	public float lerpTime;
	private float currentLerpTime;
	public float horizontalChange;
	public float verticalChange;

	public bool running = false;
	public bool onLeft = true;

	// Use this for initialization
	void Start () {

		Invoke("SetUpPanel", 1.5f);

	}

	private void SetUpPanel () {

		// Example: firstPos (0, 0, 0) with changes 3 and 1 gives secondPos (3, 1, 0).
		secondPos = firstPos + new Vector3(horizontalChange, verticalChange, 0f);

		startPos = this.transform.position;
		endPos = secondPos;

		running = true;

	}
	
	void FixedUpdate () {
	
		if(running)
		{
			
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) 
			{
				
				currentLerpTime = lerpTime;
				
				running = false;
				
				onLeft = !onLeft;
				Direction();
				
			}

			float perc = currentLerpTime / lerpTime;
			this.transform.position = Vector3.Lerp(startPos, endPos, perc);

		}

	}

	public void Direction () {

		if(onLeft == true)
		{

			startPos = this.transform.position;
			endPos = secondPos;

		}
		
		if(onLeft == false)
		{

			startPos = this.transform.position;
			endPos = firstPos;
		}
		
		currentLerpTime = 0;
		
		running = true;
		
	}

}
