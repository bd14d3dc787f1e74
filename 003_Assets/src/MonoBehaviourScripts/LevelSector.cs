/*
 * Drives one level tile on the main level select: at start it unlocks the tile and marks it
 * complete from GameManager's progress, and a click either opens buyPanel or starts that level.
 * Starting a level writes the scene, level name, number and scene to remove into GameManager, then
 * plays the door animation and loads the scene in single mode after three seconds. The tile's
 * GameObject name picks the level. A flag on levelPane's LevelSingleClick, shared by the tiles on
 * that pane, blocks further clicks while it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public class LevelSector : MonoBehaviour {
	public GameObject gManager;
	AsyncOperation ao;
	
	/// <summary>
	/// This pane is shared with the other tiles, and its LevelSingleClick flag is the pane-wide
	/// click lock.
	/// </summary>
	public GameObject levelPane;
	string levelToLoad;
	
	/// <summary>
	/// Free levels can be played without GameManager.validated; all others open buyPanel.
	/// </summary>
	public bool freeLevel;
	public GameObject buyPanel;
	/// <summary>
	/// Set on the first run of LoadTheLevel, so this tile never starts a second scene load.
	/// </summary>
	bool levelBegunLoading;
	
	
	// Use this for initialization
	void Start () {
		// Looked up by name before CheckIfComplete, which needs it.
		gManager = GameObject.Find("GameManager");
		CheckIfComplete();
	}
	void CheckIfComplete (){

		// Levels up to unlockedLevel are open: with unlockedLevel 3, tiles numbered 1 to 3 lose
		// their lock overlay, and higher tiles are left as they are.
		if(GetComponent<LevelBox>().levelNumber <= gManager.GetComponent<GameManager>().unlockedLevel){
			GetComponent<LevelBox>().locked.SetActive(false);
		}
		// Completion is matched by this GameObject's name, which must equal the name stored in
		// completedLevels.
		if(gManager.GetComponent<GameManager>().completedLevels.Contains(this.gameObject.name)){
			GetComponent<LevelBox>().complete.SetActive(true);
			
		}
		
	}
	
	
	IEnumerator LoadTheLevel (){
		// StartCoroutine runs the body up to the first yield at once, so the flag is set before a
		// second click on this tile can start another run.
		if(!levelBegunLoading){
			levelBegunLoading = true;
			// The door halves are found by name and both must carry LoadDoorOpen. The top one's
			// text shows the level number, for example 7 for LevelSeven.
			GameObject topDoor = GameObject.Find ("TopHalf");
			GameObject bottomDoor = GameObject.Find ("BottomHalf");
			topDoor.GetComponent<LoadDoorOpen>().OperateDoor();
			bottomDoor.GetComponent<LoadDoorOpen>().OperateDoor();
		
			topDoor.GetComponent<LoadDoorOpen>().text.GetComponent<Text>().text = gManager.GetComponent<GameManager>().levelNumber.ToString();
		
		
			// The load only begins after three seconds while the doors operate, and single mode
			// then unloads every open scene.
			yield return new WaitForSeconds(3f);
			// sceneToStart is read when the wait ends, so a field changed during the three seconds
			// decides which scene loads.
			ao = SceneManager.LoadSceneAsync(gManager.GetComponent<GameManager>().sceneToStart, LoadSceneMode.Single);
			ao.allowSceneActivation = true;
		}
		
		// This line is reached on every run, including repeat runs that skip the block, so the
		// coroutine ends after one more frame.
		yield return null;
		
	}
	
	public void LevelClicked(){
		
		// Both checks must fail to reach the buy panel; a validated player or a free tile goes on
		// to loading.
		if(gManager.GetComponent<GameManager>().validated == false && freeLevel == false){
				buyPanel.SetActive(true);
				print ("NO!");
		} else{
		
		bool levelAlreadyClicked = levelPane.GetComponent<LevelSingleClick>().levelClicked;
		
		// A tile whose lock overlay is still active, or a pane already marked clicked, ignores the
		// click.
		if(GetComponent<LevelBox>().locked.activeSelf==false && levelAlreadyClicked == false){
			
			// The pane is marked before the switch, so a name that matches no case still leaves
			// the pane marked and loads nothing.
			levelPane.GetComponent<LevelSingleClick>().levelClicked = true;
			var thisLevel = this.gameObject.name;
			
			// Every case loads from MainLevels, unlike the thumbnail path, which uses
			// PublishedLevels.
			gManager.GetComponent<GameManager>().saveFolder = "MainLevels";
			
			// Each case writes the same five GameManager fields: the scene and level names equal
			// the case label, levelNumber is its position in the list, levelToRemove is the menu
			// scene open now, and shouldLoadLevel is cleared.
			switch(thisLevel)
				{
			case "LevelOne":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelOne";
				gManager.GetComponent<GameManager>().levelToStart = "LevelOne";
				gManager.GetComponent<GameManager>().levelNumber = 1;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				// shouldLoadLevel is cleared here, whereas LoadButton and the thumbnail paths set
				// it true and go through LoadingScene; these levels load their own scene directly
				// from LoadTheLevel.
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				// The coroutine is started by name, so the string must match its name.
				// LoadTheLevel reads levelNumber and sceneToStart, so they are set first.
				StartCoroutine("LoadTheLevel");
				// In cases one to twelve the pane flag stays set after this break, so no other
				// tile on the pane starts a level afterwards.
				break;
				
			case "LevelTwo":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelTwo";
				gManager.GetComponent<GameManager>().levelToStart = "LevelTwo";
				gManager.GetComponent<GameManager>().levelNumber = 2;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				break;
				
			case "LevelThree":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelThree";
				gManager.GetComponent<GameManager>().levelToStart = "LevelThree";
				gManager.GetComponent<GameManager>().levelNumber = 3;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				break;
				
			case "LevelFour":
				// Cases four to nine also print a marker to the console before the shared steps.
				print ("Level4");
				gManager.GetComponent<GameManager>().sceneToStart = "LevelFour";
				gManager.GetComponent<GameManager>().levelToStart = "LevelFour";
				gManager.GetComponent<GameManager>().levelNumber = 4;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
					break;
					
			case "LevelFive":
			print ("Level5");
				gManager.GetComponent<GameManager>().sceneToStart = "LevelFive";
				gManager.GetComponent<GameManager>().levelToStart = "LevelFive";
				gManager.GetComponent<GameManager>().levelNumber = 5;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
					break;
					
			case "LevelSix":
			print ("Level6");
				
				gManager.GetComponent<GameManager>().sceneToStart = "LevelSix";
				gManager.GetComponent<GameManager>().levelToStart = "LevelSix";
				gManager.GetComponent<GameManager>().levelNumber = 6;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
					break;
				
			case "LevelSeven":
			print ("Level7");
				gManager.GetComponent<GameManager>().sceneToStart = "LevelSeven";
				gManager.GetComponent<GameManager>().levelToStart = "LevelSeven";
				gManager.GetComponent<GameManager>().levelNumber = 7;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
					break;
			case "LevelEight":
			print ("Level8");
				gManager.GetComponent<GameManager>().sceneToStart = "LevelEight";
				gManager.GetComponent<GameManager>().levelToStart = "LevelEight";
				gManager.GetComponent<GameManager>().levelNumber = 8;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
					break;
			case "LevelNine":
			print ("Level9");
				gManager.GetComponent<GameManager>().sceneToStart = "LevelNine";
				gManager.GetComponent<GameManager>().levelToStart = "LevelNine";
				gManager.GetComponent<GameManager>().levelNumber = 9;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
					break;
			case "LevelTen":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelTen";
				gManager.GetComponent<GameManager>().levelToStart = "LevelTen";
				gManager.GetComponent<GameManager>().levelNumber = 10;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
					break;
			case "LevelEleven":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelEleven";
				gManager.GetComponent<GameManager>().levelToStart = "LevelEleven";
				gManager.GetComponent<GameManager>().levelNumber = 11;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
					break;
			case "LevelTwelve":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelTwelve";
				gManager.GetComponent<GameManager>().levelToStart = "LevelTwelve";
				gManager.GetComponent<GameManager>().levelNumber = 12;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
					break;
			case "LevelThirteen":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelThirteen";
				gManager.GetComponent<GameManager>().levelToStart = "LevelThirteen";
				gManager.GetComponent<GameManager>().levelNumber = 13;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				// From LevelThirteen on, the pane flag is cleared right after the coroutine
				// starts, so other tiles on the pane accept clicks again while the doors run. This
				// tile's own repeat clicks still stop at levelBegunLoading.
				levelPane.GetComponent<LevelSingleClick>().levelClicked = false;
					break;
			case "LevelFourteen":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelFourteen";
				gManager.GetComponent<GameManager>().levelToStart = "LevelFourteen";
				gManager.GetComponent<GameManager>().levelNumber = 14;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				levelPane.GetComponent<LevelSingleClick>().levelClicked = false;
					break;
			case "LevelFifteen":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelFifteen";
				gManager.GetComponent<GameManager>().levelToStart = "LevelFifteen";
				gManager.GetComponent<GameManager>().levelNumber = 15;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				levelPane.GetComponent<LevelSingleClick>().levelClicked = false;
					break;
			case "LevelSixteen":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelSixteen";
				gManager.GetComponent<GameManager>().levelToStart = "LevelSixteen";
				gManager.GetComponent<GameManager>().levelNumber = 16;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				levelPane.GetComponent<LevelSingleClick>().levelClicked = false;
					break;
			case "LevelSeventeen":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelSeventeen";
				gManager.GetComponent<GameManager>().levelToStart = "LevelSeventeen";
				gManager.GetComponent<GameManager>().levelNumber = 17;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				levelPane.GetComponent<LevelSingleClick>().levelClicked = false;
					break;
			case "LevelEighteen":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelEighteen";
				gManager.GetComponent<GameManager>().levelToStart = "LevelEighteen";
				gManager.GetComponent<GameManager>().levelNumber = 18;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				levelPane.GetComponent<LevelSingleClick>().levelClicked = false;
					break;
			case "LevelNineteen":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelNineteen";
				gManager.GetComponent<GameManager>().levelToStart = "LevelNineteen";
				gManager.GetComponent<GameManager>().levelNumber = 19;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				levelPane.GetComponent<LevelSingleClick>().levelClicked = false;
					break;
			case "LevelTwenty":
				gManager.GetComponent<GameManager>().sceneToStart = "LevelTwenty";
				gManager.GetComponent<GameManager>().levelToStart = "LevelTwenty";
				gManager.GetComponent<GameManager>().levelNumber = 20;
				gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
				gManager.GetComponent<GameManager>().shouldLoadLevel = false;
				StartCoroutine("LoadTheLevel");
				levelPane.GetComponent<LevelSingleClick>().levelClicked = false;
				break;
				
				}
		
		}
		
		}
		
	}
}
