/*
 * Resumes the main saved level by pointing GameManager at the saved name and opening LoadingScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadButton : MonoBehaviour {
	
	GameObject gManager;
	// Use this for initialization
	void Start () {
		
		gManager = GameObject.Find ("GameManager");
	
		
	}
	
	
	void  Update () {
	
	}
	
		
	//when the player click the load button
	public void LoadClicked(){
			
			// Without a MainSavedLevel key it falls back to LevelTest, and the name serves as both
			// scene and level.
			string levelToLoad = PlayerPrefs.GetString("MainSavedLevel","LevelTest");
			gManager.GetComponent<GameManager>().shouldLoadLevel = true;
			gManager.GetComponent<GameManager>().levelToStart = levelToLoad;
			gManager.GetComponent<GameManager>().sceneToStart = levelToLoad;
			gManager.GetComponent<GameManager>().saveFolder = "MainLevels";
			SceneManager.LoadScene ("LoadingScene");
		}
}
