/*
 * Turns a laser door off when hit and back on once hits stop arriving. The first LaserDoorOff
 * starts a check every three seconds; CheckState compares the hit count with the count from the
 * previous check, and when nothing changed it restores the door, stops the checks and powers the
 * linked switch's PowerScript.
 */
using UnityEngine;

public class LaserDoor : MonoBehaviour {

	public Sprite doorOn;
	public Sprite doorOff;

	public GameObject myLinkedSwitch;
	bool shouldCheckState;

	public int hits;
	public int lastHit;

	public GameObject laser1;
	public GameObject laser2;
	public GameObject laser3;

	// Use this for initialization
	void Start () {
	
		shouldCheckState = true;
		hits = 0;
		lastHit = 0;

	}
	
	void CheckState()
	{

		// Example: one hit at 0 s leaves hits 1 and lastHit 0; the 3 s check stores 1, and the 6 s
		// check finds no change and turns the lasers back on.
		if(hits == lastHit)
		{

			CancelInvoke();
			hits = 0;
			lastHit = 0;

			shouldCheckState = true;

			LaserDoorOn();

			myLinkedSwitch.GetComponent<PowerScript>().powerState = true;
			StartCoroutine(myLinkedSwitch.GetComponent<PowerScript>().Power());

		}

		lastHit = hits;

	}

	public void LaserDoorOn()
	{

		laser1.SetActive(true);
		laser2.SetActive(true);
		laser3.SetActive(true);

		GetComponent<BoxCollider>().enabled = true;
		
		this.GetComponent<SpriteRenderer>().sprite = doorOn;

	}

	public void LaserDoorOff()
	{

		hits++;

		laser1.SetActive(false);
		laser2.SetActive(false);
		laser3.SetActive(false);

		GetComponent<BoxCollider>().enabled = false;
		
		this.GetComponent<SpriteRenderer>().sprite = doorOff;

		if(shouldCheckState)
		{

			// Cleared so later hits only raise the count instead of starting another repeating
			// check.
			shouldCheckState = false;

			InvokeRepeating("CheckState", 3, 3);

		}

	}
	
}
