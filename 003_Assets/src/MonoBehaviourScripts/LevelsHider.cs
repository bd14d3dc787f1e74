/*
 * When enabled without validation, hides every level box from index 4 on, leaving indexes 0 to 3;
 * validated players see all boxes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LevelsHider : MonoBehaviour {
	
	GameObject gManager;
	public List<GameObject> levelsBoxes = new List<GameObject>();
	// Use this for initialization
	void Start () {
	
		
	}
	
	void OnEnable(){

		gManager = GameObject.Find("GameManager");
		if(gManager.GetComponent<GameManager>().validated == false){
			for(int i = 4; i < levelsBoxes.Count; i++)
			{
				levelsBoxes[i].SetActive(false);
			}
		}
		
	}
	
}
