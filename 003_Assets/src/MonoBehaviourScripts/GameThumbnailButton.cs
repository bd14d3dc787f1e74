/*
 * Backs a level thumbnail button: ButtonAction either copies the level's name into the
 * gameNameText input field or starts a load. Both load methods turn spaces in the name into
 * underscores, destroy the objects of a user-made level still in the scene, fill in GameManager's
 * start fields and then load LoadingScene asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameThumbnailButton : MonoBehaviour {

	public GameObject gManager;
	public GameObject topDoor;
	public GameObject bottomDoor;
	public GameObject levelNameBox;
	public bool forLoad;
	GameObject sceneManager;
	public bool editorLevels;
	AsyncOperation ao;
	
	List<GameObject> levelObjectsToDestroy = new List<GameObject>();
	// Use this for initialization
	void Start () {
	
		// These objects are found by name at start. SceneManagment may be absent, and
		// LoadLevelFromMain only touches it after a check.
		gManager = GameObject.Find("GameManager");
		sceneManager = GameObject.Find ("SceneManagment");
		levelNameBox = GameObject.Find ("gameNameText");
	}
	
	public void ButtonAction () {
		
		if(forLoad == true){
			LoadLevelFromMain();
		} else{
			ShowName ();
		}
		
	}
	public void ShowName () {
		levelNameBox.GetComponent<InputField>().text = GetComponent<LevelBox>().levelName.GetComponent<Text>().text;
		
	}
	
	IEnumerator LoadTheLevel (){
		ao = SceneManager.LoadSceneAsync("LoadingScene");
		// Activation is allowed at once, so LoadingScene opens as soon as it has loaded.
		ao.allowSceneActivation = true;
		yield return null;
		
	}
	
	public void LoadLevelFromMain(){
		// Playing is the default, and only an active editor mode turns it off, which then picks
		// LevelBuilder instead of PublishedScene below.
		gManager.GetComponent<GameManager>().playOnly = true;
		if(sceneManager){
			if(sceneManager.GetComponent<SceneManagement>().editorModeActive == true){
				gManager.GetComponent<GameManager>().playOnly= false;
			}
		}
		
		string levelNameinbox = GetComponent<LevelBox>().levelName.GetComponent<Text>().text;
		// For example, "My Level" becomes "My_Level", and an empty name stops the load.
		string levelName = levelNameinbox.Replace(" ", "_");
		if(levelName != string.Empty){
			
			// Objects listed by a user-made level's save handler are destroyed before leaving,
			// with changeOfScene raised first.
			if(sceneManager && sceneManager.GetComponent<SceneManagement>().isUserMadeLevel){
				sceneManager.GetComponent<SceneManagement>().changeOfScene = true;
				levelObjectsToDestroy = sceneManager.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects;
				for(int i = 0;  i < levelObjectsToDestroy.Count; i++){
					Destroy (levelObjectsToDestroy[i]);
				}
			}
				
			
			if(gManager.GetComponent<GameManager>().playOnly == true){
				gManager.GetComponent<GameManager>().sceneToStart = "PublishedScene";
			}else{gManager.GetComponent<GameManager>().sceneToStart = "LevelBuilder";}
			
			if(gManager.GetComponent<GameManager>().onlineAccount == true){
				gManager.GetComponent<GameManager>().saveFolder = "PublishedLevels";
			}else{
				gManager.GetComponent<GameManager>().saveFolder = "PublishedLevels";
			}
			
			gManager.GetComponent<GameManager>().levelToStart = levelName;
			gManager.GetComponent<GameManager>().levelNumber = 99;
			gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
			gManager.GetComponent<GameManager>().shouldLoadLevel = true;
			// The coroutine is started by name, so renaming LoadTheLevel means updating this
			// string.
			StartCoroutine("LoadTheLevel");
		}
	}
	
	
	public void LoadNewLevel(){
		GameObject levelTextobject = GameObject.Find ("LoadLevelText");
			string levelNametext = levelTextobject.GetComponent<Text>().text;
			string levelName = levelNametext.Replace(" ", "_");
			if(levelName != string.Empty){
			GetComponent<AudioSource>().Play ();
			
			sceneManager.GetComponent<SceneManagement>().changeOfScene = true;
			
			if(sceneManager.GetComponent<SceneManagement>().isUserMadeLevel){
				sceneManager.GetComponent<SceneManagement>().changeOfScene = true;
				
				levelObjectsToDestroy = sceneManager.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects;
				for(int i = 0;  i < levelObjectsToDestroy.Count; i++){
					Destroy (levelObjectsToDestroy[i]);
					print ("destoyed");
				}
			}
				
				
				gManager.GetComponent<GameManager>().levelToStart = levelName;
				// Unlike LoadLevelFromMain, the scene to start is the active scene itself, and the
				// name comes from the LoadLevelText object instead of this thumbnail.
				gManager.GetComponent<GameManager>().sceneToStart = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = true;
			ao = SceneManager.LoadSceneAsync("LoadingScene");
			ao.allowSceneActivation = true;
			
			}
		
	}
	
	/// <summary>
	/// ao is only set once one of the load paths has run, so this needs a load already started.
	/// </summary>
	public void BeginLoad(){
		ao.allowSceneActivation = true;
	}
				
	
}
