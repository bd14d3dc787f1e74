/*
 * Moves the object back and forth between leftPos and rightPos in world space. After a 1.5 s delay
 * it snaps to leftPos. FixedUpdate then interpolates each leg over lerpTime seconds, and at the
 * end flips onLeft and calls Direction to start the next leg from the current position toward the
 * other end.
 */
using UnityEngine;

public class SimpleMover : MonoBehaviour {

	public Vector3 leftPos;
	public Vector3 rightPos;

	public Vector3 startPos;
	public Vector3 endPos;
	public float lerpTime;
	private float currentLerpTime;

	public bool running = false;
	public bool onLeft = true;

	// Use this for initialization
	void Start () {

		Invoke("SetUpPanel", 1.5f);

	}

	private void SetUpPanel () {
		
		startPos = leftPos;
		endPos = rightPos;	

		this.transform.position = startPos; 
		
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
			
			// Example: lerpTime 2 with 0.5 s elapsed gives perc 0.25, a quarter of the way.
			float perc = currentLerpTime / lerpTime;
			this.transform.position = Vector3.Lerp(startPos, endPos, perc);

		}
		
	}
	
	public void Direction () {
		
		if(onLeft == true)
		{
			
			startPos = this.transform.position;
			endPos = rightPos;
			
		}
		
		if(onLeft == false)
		{
			
			startPos = this.transform.position;
			endPos = leftPos;
		}
		
		currentLerpTime = 0;
		
		running = true;
		
	}

}
