/*
 * Slides the object from its starting spot toward endPos at a fixed speed, and on arrival wraps it
 * to topPos with a fresh random sprite, so it falls in an endless loop.
 */
using UnityEngine;

public class BinaryFall : MonoBehaviour {

	public Vector3 topPos;
	public Vector3 endPos;
	private Vector3 startPos;

	public float lerpTime;
	private float currentLerpTime;

	public Sprite[] binary;

	private bool running = false;

	// Use this for initialization
	void Start () {

		this.GetComponent<SpriteRenderer>().sprite = binary[Random.Range(0, 7)];

		startPos = this.transform.localPosition;

		running = true;

	}
	
	private void StartRun()
	{


	}

	// Update is called once per frame
	void FixedUpdate () {

		if (running) 
		{

			// Inside FixedUpdate deltaTime is the fixed step, so this moves 2 units per second; at
			// a 0.02 s step that is 0.04 units per tick.
			float step = 2f * Time.deltaTime; // calculate distance to move
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, endPos, step);

			// MoveTowards lands exactly on the target once it is within one step, so this equality
			// is reached.
			if(transform.localPosition == endPos)
			{

				this.GetComponent<SpriteRenderer>().sprite = binary[Random.Range(0, 7)];

				this.transform.localPosition = topPos;

			}

		}
	
	}
}
