/*
 * Loads a level named in the "LoadLevelText" UI field. It writes the request into GameManager
 * fields and then switches to "LoadingScene". LoadLevelFromMain targets the LevelBuilder scene and
 * the "CustomLevels" folder. LoadNewLevel reopens the active scene with the new level, first
 * destroying the objects of a user-made level. Both replace spaces with underscores and do nothing
 * when the name is empty. While this component is enabled outside MainMenu, camera zoom is turned
 * off; OnDisable and CloseWindow turn it back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using TUIOsharp.Entities;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LoadOwnLevel : MonoBehaviour 
{
	public GameObject gManager;

	
	public GameObject topDoor;
	public GameObject bottomDoor;

	GameObject sceneManager;

	AsyncOperation ao;
	List<GameObject> levelObjectsToDestroy = new List<GameObject>();




	void Start()
	{
		gManager = GameObject.Find("GameManager");
		sceneManager = GameObject.Find("SceneManagment");

	}


	void OnEnable(){
		if (SceneManager.GetActiveScene ().name != "MainMenu") {
			// Requires an object named MainCamera with ProCamera2D and ProCamera2DPanAndZoom;
			// otherwise a NullReferenceException is thrown here.
			GameObject.Find ("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D> ().GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom> ().AllowZoom = false;
		}

	}

	void OnDisable(){
		if (SceneManager.GetActiveScene ().name != "MainMenu") {
			GameObject camera = GameObject.Find ("MainCamera");
			// Only touches the camera if an object named MainCamera is found.
			if (camera) {
				camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D> ().GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom> ().AllowZoom = true;
			} 
		}
	}



	/// <summary>
	/// With allowSceneActivation true, LoadingScene becomes active as soon as it finishes loading.
	/// </summary>
	IEnumerator LoadTheLevel(){
		ao = SceneManager.LoadSceneAsync("LoadingScene");
		ao.allowSceneActivation = true;
		yield return null;
	}

	public void LoadLevelFromMain(){
		GameObject txt = GameObject.Find("LoadLevelText");
		string levelName = txt.GetComponent<Text>().text;
		// "My Level" becomes "My_Level"; an empty field stays empty and fails the check below.
		string levelNameWithUnderscores = levelName.Replace(" ","_");
		if(levelNameWithUnderscores != string.Empty){
			gManager.GetComponent<GameManager>().sceneToStart = "LevelBuilder";
			// Online and offline accounts both get the "CustomLevels" folder.
			if(gManager.GetComponent<GameManager>().onlineAccount){
				gManager.GetComponent<GameManager>().saveFolder = "CustomLevels";

			}else{
				gManager.GetComponent<GameManager>().saveFolder = "CustomLevels";
			}

			gManager.GetComponent<GameManager>().levelToStart = levelNameWithUnderscores;
			gManager.GetComponent<GameManager>().levelNumber = 99;
			gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
			// shouldLoadLevel is set only after levelToStart, levelNumber and levelToRemove, so
			// all the request fields are filled in before the flag.
			gManager.GetComponent<GameManager>().shouldLoadLevel = true;
			StartCoroutine(LoadTheLevel());
		}



	}


	public void LoadNewLevel(){

		GameObject txt = GameObject.Find("LoadLevelText");
		string levelName = txt.GetComponent<Text>().text;
		string levelNameWithUnderscores = levelName.Replace(" ","_");
		if(levelNameWithUnderscores != string.Empty){
			GetComponent<AudioSource>().Play ();
			sceneManager.GetComponent<SceneManagement>().changeOfScene = true;
			// For a user-made level, each object in the save handler's LevelObjects list is
			// destroyed before the scene switch. Unity's Destroy takes effect at the end of the
			// frame.
			if(sceneManager.GetComponent<SceneManagement>().isUserMadeLevel){

				sceneManager.GetComponent<SceneManagement>().changeOfScene = true;

				// Assigns the LevelObjects list by reference, so this field and LevelObjects share
				// one list, and the destroyed entries stay in it.
				levelObjectsToDestroy = sceneManager.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects;

				for(int i = 0; i < levelObjectsToDestroy.Count; i ++){
					Destroy(levelObjectsToDestroy[i]);
					print("destoyed");
				}
			}
			gManager.GetComponent<GameManager>().levelToStart = levelNameWithUnderscores;
			// sceneToStart is the current scene, so the same scene is loaded again with the new
			// levelToStart.
			gManager.GetComponent<GameManager>().sceneToStart = SceneManager.GetActiveScene().name;
			gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
			gManager.GetComponent<GameManager>().shouldLoadLevel = true;
			ao = SceneManager.LoadSceneAsync("LoadingScene");
			ao.allowSceneActivation = true;

		}

	}



	/// <summary>
	/// ao is null until LoadTheLevel or LoadNewLevel has run, so calling this first throws.
	/// </summary>
	public void BeginLoad(){
		ao.allowSceneActivation = true;
	}

	public void CloseWindow(){
		GameObject.Find("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom>().AllowZoom = true;
		// Deactivating the parent also disables this component, so OnDisable runs as well.
		transform.parent.gameObject.SetActive(false);

	}

}
