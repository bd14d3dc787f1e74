/*
 * A pressure plate that fires the linked TriggerActionScript when the first object lands on it and
 * again when the last one leaves, ignoring presses in between.
 */
using UnityEngine;
using System.Collections.Generic;

public class PressureSwitch : MonoBehaviour {

	public GameObject mySwitchObject;
	public bool isDown;
	public GameObject myCollidingObject;
	/// <summary>
	/// Distinct objects currently on the plate, taken from each collider's
	/// MyCollisions.myCollidingObject.
	/// </summary>
	public List<GameObject> switchCollidingObjects = new List<GameObject>();

	void Start () {
	
	}
	
	void Update () {
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.GetComponent<MyCollisions>()){

			// Example: A enters and fires the trigger; B enters and nothing happens; A leaves and
			// nothing happens; B leaves, the list empties, and the trigger fires again.
			if (switchCollidingObjects.Count > 0){
				if (!switchCollidingObjects.Contains(other.gameObject.GetComponent<MyCollisions>().myCollidingObject)){
					switchCollidingObjects.Add (other.gameObject.GetComponent<MyCollisions>().myCollidingObject);
				}
			}else{
				switchCollidingObjects.Add (other.gameObject.GetComponent<MyCollisions>().myCollidingObject);
				mySwitchObject.GetComponent<TriggerActionScript>().TriggerAction(other.gameObject.transform.parent.gameObject);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.GetComponent<MyCollisions>()){
			if (switchCollidingObjects.Count > 0){
				if (switchCollidingObjects.Contains(other.gameObject.GetComponent<MyCollisions>().myCollidingObject)){
					switchCollidingObjects.Remove(other.gameObject.GetComponent<MyCollisions>().myCollidingObject);
				}
			}

			if (switchCollidingObjects.Count == 0){
				// The parent of the exiting collider is passed as the trigger source.
				mySwitchObject.GetComponent<TriggerActionScript>().TriggerAction(other.gameObject.transform.parent.gameObject);
			}
		}
	}
}
