/*
 * Each frame, sets the orthographic size so targetWidth pixels fill the screen width; 1920×1080
 * gives 360/100/2 = 1.8.
 */
using UnityEngine;

public class ScaleWidthCamera : MonoBehaviour
{
	
	public float targetWidth = 640;
	public float pixelsToUnits = 100f;
	
	void Update ()
	{
		int targetHeight = Mathf.RoundToInt(((targetWidth/Screen.width) * Screen.height));
		this.GetComponent<Camera>().orthographicSize = ((targetHeight/pixelsToUnits)/2);
	}
}
