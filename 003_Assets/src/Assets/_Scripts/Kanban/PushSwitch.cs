/*
 * Powers the attached PowerScript when any 2D collider enters the trigger and unpowers it when any
 * collider leaves.
 */
using UnityEngine;

public class PushSwitch : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		print ("hit push trigger");

		this.GetComponent<PowerScript>().powerState = true;

		StartCoroutine(this.GetComponent<PowerScript>().Power());

	}

	void OnTriggerExit2D(Collider2D other)
	{
		print ("hit push trigger");

		this.GetComponent<PowerScript>().powerState = false;

		StartCoroutine(this.GetComponent<PowerScript>().Power());

	}

}
