/*
 * Returns to MainMenu: when the current scene holds a user-made level, its listed objects are
 * destroyed first, then GameManager is reset and the menu scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MainMenuButton : MonoBehaviour {


	private GameObject gManager;
	private GameObject sceneManager;
	public GameObject LevelProgress;
	List<GameObject> levelObjectsToDestroy = new List<GameObject>();
	
	void Start () {
	
		gManager = GameObject.Find("GameManager");
		sceneManager = GameObject.Find ("SceneManagment");
	}
	
	public void GoToMain(){
		if(sceneManager.GetComponent<SceneManagement>().isUserMadeLevel){
			
			sceneManager.GetComponent<SceneManagement>().changeOfScene = true;
			
			levelObjectsToDestroy = sceneManager.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects;
			for(int i = 0;  i < levelObjectsToDestroy.Count; i++){
				// Destroyed entries compare as false in Unity, so objects already gone are
				// skipped.
				if(levelObjectsToDestroy[i]){
					Destroy (levelObjectsToDestroy[i]);
					print ("destoyed");}
			}
		}
		
		// The coroutine is started by name; FinaliseLoad clears shouldLoadLevel and sets
		// saveFolder before the single load of MainMenu.
		StartCoroutine("FinaliseLoad");
	}
	
	IEnumerator FinaliseLoad(){
		gManager.GetComponent<GameManager>().shouldLoadLevel = false;
		//SaveFolder is used for when child level is made on a downloaded level
		//Change it ready for when the user exits.
		gManager.GetComponent<GameManager>().saveFolder = "CustomLevels";
		SceneManager.LoadScene ("MainMenu");
		
		yield return null;
	}
}
