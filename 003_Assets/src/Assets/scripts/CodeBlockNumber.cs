using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CodeBlockNumber : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
	public bool isAdd;
	public GameObject myIcon;

	// Use this for initialization
	void Start () {
	
	}

	public void OnPointerDown(PointerEventData eventData){

	}

	public void OnPointerUp(PointerEventData eventData){

	}

	/// <summary>
	/// Plus buttons raise the icon's blockCount up to 99, and minus buttons lower it to no less
	/// than 0. The counter display is refreshed after each change.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData){
		//check is bool if add or put

		print ("numby add");
		if (isAdd == true) {
			//if add - check that limit does not go above 99
			if (myIcon.GetComponent<PrefabClick> ().blockCount < 99) {
				//+1
				myIcon.GetComponent<PrefabClick> ().blockCount += 1;
				//call Block counter update prefab click
				myIcon.GetComponent<PrefabClick> ().SetBlockCounter ();
			} 
		} else if (isAdd == false) {
			//if sub - check that count is > 0
			if (myIcon.GetComponent<PrefabClick> ().blockCount > 0){

			//sub number number
			myIcon.GetComponent<PrefabClick> ().blockCount -= 1;
			// update counter  
			myIcon.GetComponent<PrefabClick> ().SetBlockCounter();
			}
		}

	}
}
