/*
 * Shows a cost by turning on the first violumCost boxes; the list must hold at least that many.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuySongs : MonoBehaviour {


	public int violumCost;

	public List<GameObject> violumBoxes = new List<GameObject>();

	// Use this for initialization
	void Start () {
		
	}

	public void SetCost(){
		for(int i = 0; i < violumCost; i++){
			violumBoxes[i].SetActive(true);
		}
	}
}
