/*
 * Turns the ring about its z axis at 400 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class MouseSpinner : MonoBehaviour
{
	public GameObject ring;

	void Update ()
	{
		ring.transform.Rotate (new Vector3 (0, 0, Time.deltaTime * -400));
	}
}
