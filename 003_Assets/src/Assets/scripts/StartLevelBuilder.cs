/*
 * Starts the level editor from a menu button. BeginLevelEditor fills the GameManager with editor
 * settings and starts LoadTheLevel, which operates both door halves, waits, and then loads the
 * LevelBuilder scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartLevelBuilder : MonoBehaviour
{
	private GameObject gManager;
	AsyncOperation ao;
	string levelToLoad;
	bool clicked;

	// Use this for initialization
	void Start ()
	{
		gManager = GameObject.Find ("GameManager");
	}
	IEnumerator LoadTheLevel ()
	{
		GameObject theTopDoor = GameObject.Find ("TopHalf");
		GameObject theBottomDoor = GameObject.Find ("BottomHalf");
		theTopDoor.GetComponent<LoadDoorOpen>().OperateDoor();
		theBottomDoor.GetComponent<LoadDoorOpen>().OperateDoor();
		theTopDoor.GetComponent<LoadDoorOpen>().text.GetComponent<Text>().text = "SB";
		// Loading starts only three seconds after both door halves have been operated.
		yield return new WaitForSeconds (3.0f);
		ao = SceneManager.LoadSceneAsync("LevelBuilder");
		ao.allowSceneActivation = true;
		yield return null;
	}
	public void BeginLevelEditor()
	{
		// clicked is never reset, so only the first call sets up the GameManager and starts the
		// load.
		if(!clicked)
		{
			clicked = true;
			gManager.GetComponent<GameManager>().playOnly = false;
			gManager.GetComponent<GameManager>().sceneToStart = "LevelBuilder";
			gManager.GetComponent<GameManager>().saveFolder = "CustomLevels";
			gManager.GetComponent<GameManager>().levelToStart = string.Empty;
			gManager.GetComponent<GameManager>().levelNumber = 99;
			// The scene that is active now is passed on as levelToRemove.
			gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
			gManager.GetComponent<GameManager>().shouldLoadLevel = false;
			StartCoroutine("LoadTheLevel");
		}
	}
}
