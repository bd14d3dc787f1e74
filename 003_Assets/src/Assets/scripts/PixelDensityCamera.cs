/*
 * Sizes an orthographic camera so that one world unit shows `pixelsToUnits` screen pixels.
 */
using UnityEngine;

public class PixelDensityCamera : MonoBehaviour
{
	public float pixelsToUnits = 100.0f;	

	void Update()
	{
		// Orthographic size is half the visible height. For example, 1080 / 100 / 2 = 5.4 units.
		GetComponent<Camera>().orthographicSize = Screen.height / pixelsToUnits / 2.0f;
	}
}
