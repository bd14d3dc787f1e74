using UnityEngine;
using System.Collections.Generic;

public class PressureSwitch : MonoBehaviour {

	public GameObject mySwitchObject;
	public bool isDown;
	public GameObject myCollidingObject;
	public List<string> switchCollidingObjects = new List<string>();

	void Start () {
	
	}
	
	void Update () {
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.GetComponent<MyCollisions>()){

			if (switchCollidingObjects.Count > 0){
				if (!switchCollidingObjects.Contains(other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name)){
					switchCollidingObjects.Add (other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name);
				}
			}else{
				switchCollidingObjects.Add (other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name);
				mySwitchObject.GetComponent<TriggerActionScript>().TriggerAction(other.gameObject.transform.parent.gameObject);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.GetComponent<MyCollisions>()){
			if (switchCollidingObjects.Count > 0){
				if (switchCollidingObjects.Contains(other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name)){
					switchCollidingObjects.Remove(other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name);
				}
			}

			if (switchCollidingObjects.Count == 0){
				mySwitchObject.GetComponent<TriggerActionScript>().TriggerAction(other.gameObject.transform.parent.gameObject);
			}
		}
	}
}
