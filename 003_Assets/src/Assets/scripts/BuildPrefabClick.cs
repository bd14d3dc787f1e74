/*
 * Lets the user drag a palette icon into the level. Pointer down spawns a UI ghost under
 * BlockHolder, and dragging moves it with the mouse. When the drag ends, the real prefab is placed
 * in the world if the ghost is at or above TabPanel's y position, or only the ghost is discarded
 * if not. Each placement registers the new object and its helper objects in SceneManagement's
 * lists, then lowers counter. A click with no drag destroys the ghost in OnPointerUp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class BuildPrefabClick : MonoBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler, IPointerUpHandler {

	// Variables
	public string prefabName;
	/// <summary>
	/// Remaining placements for this icon. At 0, OnPointerDown and OnDrag do nothing, and a value
	/// of 99 is never decremented by OnEndDrag.
	/// </summary>
	public int counter;

	/// <summary>
	/// Reset on every pointer down and set by OnDrag, so OnPointerUp can tell a plain click from a
	/// drag.
	/// </summary>
	private bool dragHappened = false;
	private GameObject sceneManager;
	private GameObject myCurrentObject;
	private GameObject blockHolder;
	private GameObject tabPanel;

	// Use this for initialization
	void Start () {		
		// Found by name once in Start, so the scene object must be named exactly "SceneManagment"
		// for the later GetComponent calls to work.
		sceneManager = GameObject.Find ("SceneManagment");
		blockHolder = GameObject.Find ("BlockHolder");
		tabPanel = GameObject.Find ("TabPanel");
	}
	
	
	#region Event System
    public void OnPointerDown(PointerEventData eventData) {

        if (counter != 0) {
			dragHappened = false;	
			//remember myCurrentObject
			Vector3 screenpos = new Vector3 (eventData.position.x, eventData.position.y, this.transform.position.z);
			Vector3 pos = Camera.main.ScreenToWorldPoint(screenpos);
			pos.z = 0;
			// The ghost is the prefabName + "UI" prefab from Resources. It is placed at the raw
			// mouse position in screen pixels because its parent is the UI BlockHolder.
			myCurrentObject = Instantiate(Resources.Load("Prefabs/UIPrefabs/" + prefabName + "UI"), Input.mousePosition, Quaternion.identity) as GameObject;
			myCurrentObject.transform.SetParent(blockHolder.transform);		
			
		}	
	}

	public void OnPointerUp(PointerEventData eventData){

		// No drag since pointer down means a plain click, so the ghost is removed and nothing is
		// placed.
		if (dragHappened == false) {
			
			Destroy (myCurrentObject);
		}	
	}

	public void OnDrag(PointerEventData eventData) {
		if (counter != 0 && myCurrentObject) {
			dragHappened = true;
			// The ghost follows the mouse in screen pixels, the same space as its UI parent.
			myCurrentObject.transform.position = Input.mousePosition;
		}
    }

    public void OnEndDrag(PointerEventData eventData){

		//Error handling for currentObject dissapearing
		if (!myCurrentObject) {
			// Guards against the ghost being gone already, for example after a click or with
			// counter at 0.
			return;
		}
		//if not dissapeared - proceed

		Vector3 currentPosition = myCurrentObject.transform.position;
		// Compares the ghost's screen-space y with TabPanel's y. Releasing lower skips placement,
		// and only the final Destroy runs.
		if (currentPosition.y >= tabPanel.transform.position.y) {

			Vector3 screenpos = myCurrentObject.transform.position;
			// Turns the ghost's screen position into a world point, and z is flattened to 0 so the
			// object sits on the 2D plane.
			Vector3 pos = Camera.main.ScreenToWorldPoint(screenpos);	
			pos.z = 0;

			// create an instance of prefab
			GameObject currentObject = Instantiate (Resources.Load ("Prefabs/" + prefabName), pos, Quaternion.identity) as GameObject;

			// The prefab's tag picks which helper objects are spawned and which SceneManagement
			// lists receive the new object.
			switch (currentObject.tag) {
				// check for tag of player
				case "Player":

					// place the player so that it stands on the drop point
					float playerHeight = currentObject.GetComponent<ProgrammableObject> ().myBody.GetComponent<BoxCollider2D> ().bounds.size.y;
					print ("player height " + playerHeight);
					// Lowers the player by half its body collider height, e.g. height 4 dropped at
					// y 10 ends at y 8.
					pos.y = pos.y - playerHeight / 2;
					currentObject.transform.position = pos;

					Vector3 respawnPosition = pos;
					// The player's respawn point goes 10 units left of the adjusted player
					// position, at the same height.
					respawnPosition.x = pos.x - 10;
					respawnPosition.y = pos.y;

					//find the playerHolder object 
					currentObject.GetComponent<ObjectGrabber> ().playerParent = GameObject.Find ("PlayersHolder").transform;
					currentObject.transform.SetParent (GameObject.Find ("PlayersHolder").transform);

					//adding the current player to list of players
					sceneManager.GetComponent<SceneManagement> ().players.Add (currentObject);

					// Both the player root and its body are moved to the "Invisible" layer.
					currentObject.layer = LayerMask.NameToLayer ("Invisible");
					currentObject.GetComponent<ProgrammableObject> ().myBody.layer = LayerMask.NameToLayer ("Invisible");

					//spawning the player's respawn point & saving
					GameObject myRespawn = Instantiate (Resources.Load ("Prefabs/RespawnPoint"), respawnPosition, Quaternion.identity) as GameObject;
					sceneManager.GetComponent<SceneManagement> ().respawns.Add (myRespawn);
					// The number is the respawn's index in respawns, read right after Add. It
					// equals the last index unless the same object already appears earlier in the
					// list.
					myRespawn.GetComponentInChildren<RespawnScript> ().myRespawnNumber = sceneManager.GetComponent<SceneManagement> ().respawns.IndexOf (myRespawn);
					currentObject.GetComponent<ProgrammableObject> ().originalRespawn = myRespawn;
					currentObject.GetComponent<ProgrammableObject> ().currentRespawn = myRespawn.GetComponentInChildren<RespawnScript> ().myRespawnNumber;
					// Hides the respawn's third child for this player-bound respawn.
					myRespawn.transform.GetChild (2).gameObject.SetActive (false);

					sceneManager.GetComponent<SceneManagement> ().respawnObjects.Add (currentObject);

					// Sets the respawn's specialValue to 1 for names containing "Loop" and 2 for
					// "Switch". If both match, 2 wins because it is assigned last.
					if (currentObject.name.Contains ("Loop")) {
						myRespawn.GetComponent<MyPrefab> ().specialValue = 1;
					}
					if (currentObject.name.Contains ("Switch")) {
						myRespawn.GetComponent<MyPrefab> ().specialValue = 2;
					}

					//adding respawn point to level object list
					sceneManager.GetComponent<SceneManagement> ().userLevelSaveHandler.GetComponent<LevelObjects> ().levelObjects.Add (myRespawn);
					break;
				case "Violum":
					//violum chosen
					currentObject.transform.SetParent (GameObject.Find ("ViolumHolder").transform);

					sceneManager.GetComponent<SceneManagement> ().collectViolumSaveHandler.GetComponent<ViolumSave> ().collectViolum.Add (currentObject);
					//changing numbers of violums needed to finish the level
					sceneManager.GetComponent<SceneManagement> ().violumNeeded++;
					GameObject.Find ("TeleportPanel").GetComponentInChildren<Text> ().text = sceneManager.GetComponent<SceneManagement> ().violumNeeded.ToString ();
					break;

				case "Respawn":

					//respawns.add
					sceneManager.GetComponent<SceneManagement> ().respawns.Add (currentObject);

					// add respawn number
					currentObject.GetComponentInChildren<RespawnScript> ().myRespawnNumber = sceneManager.GetComponent<SceneManagement> ().respawns.IndexOf (currentObject);
					break;

				case "PowerSwitch":

					Vector3 switchPosition = pos;
					// The linked door is spawned 10 units to the right of the switch.
					switchPosition.x = pos.x + 10;

					//adding prefab switch to saving list
					sceneManager.GetComponent<SceneManagement> ().switchSaveHandler.GetComponent<SwitchSave> ().allSwitches.Add (currentObject);

					//spawning door prefab (code door connector) & saving
					GameObject myDoor = Instantiate (Resources.Load ("Prefabs/MetalDoor"), switchPosition, Quaternion.identity) as GameObject;
					myDoor.GetComponent<MetalDoor> ().editorDragger.SetActive(true);
					currentObject.GetComponent<PowerScript>().mySwitchObjects.Add (myDoor);
					currentObject.GetComponent<PowerScript>().myDoorPosition.Add (myDoor.transform.position);


					//call power
					currentObject.GetComponent<PowerScript> ().justStarted = false;
					print ("go to power");
					// justStarted is cleared before Power starts. The coroutine runs on this
					// palette component, so it stops if this object is destroyed or deactivated.
					StartCoroutine (currentObject.GetComponent<PowerScript> ().Power());
					
					break;

				case "DoublePowerSwitch":
					switchPosition = pos;
					switchPosition.x = pos.x + 10;

					//adding prefab switch to saving list
					sceneManager.GetComponent<SceneManagement> ().switchSaveHandler.GetComponent<SwitchSave> ().allSwitches.Add (currentObject);

					//spawning door prefab (code door connector) & saving
					myDoor = Instantiate (Resources.Load ("Prefabs/MetalDoor"), switchPosition, Quaternion.identity) as GameObject;
					myDoor.GetComponent<MetalDoor> ().editorDragger.SetActive(true);
					currentObject.GetComponent<PowerScript> ().mySwitchObjects.Add (myDoor);
					currentObject.GetComponent<PowerScript> ().myDoorPosition.Add (myDoor.transform.position);

					// Create inverted door
					switchPosition.x = switchPosition.x + 10;
					GameObject myInvDoor = Instantiate (Resources.Load ("Prefabs/MetalDoor"), switchPosition, Quaternion.identity) as GameObject;
					myInvDoor.GetComponent<MetalDoor> ().isInverted = true;
					myInvDoor.GetComponent<MetalDoor>().editorDragger.SetActive(true);
					currentObject.GetComponent<PowerScript> ().mySwitchObjects.Add (myInvDoor);
					currentObject.GetComponent<PowerScript> ().myDoorPosition.Add (myInvDoor.transform.position);


					//call power
					currentObject.GetComponent<PowerScript> ().justStarted = false;
					StartCoroutine (currentObject.GetComponent<PowerScript> ().Power());
					
					break;

				case "MiniBot":
					Vector3 botPosition = pos;
					// The bot's code rock is spawned 10 units to the right of the bot.
					botPosition.x = pos.x + 10;

					//add bots to saving list
					sceneManager.GetComponent<SceneManagement> ().botSaveHandler.GetComponent<BotsSave> ().allBots.Add (currentObject);

					currentObject.GetComponent<ProgrammableObject> ().hackPanel = sceneManager.GetComponent<SceneManagement> ().hackPanel;

					//spawning rock prefab (code rock) & saving
					GameObject myRock = Instantiate (Resources.Load ("Prefabs/CodeRockEd"), botPosition, Quaternion.identity) as GameObject;
					currentObject.GetComponent<ProgrammableObject> ().myRock = myRock;

					//spawning bot spawnpoint prefab (spawn square) & saving
					botPosition.x = pos.x;
					// The spawn square is moved back to the drop x and 8 units above, then rotated
					// -90 degrees around x.
					botPosition.y = pos.y + 8;
					 
					GameObject mySpawnPoint = Instantiate (Resources.Load ("Prefabs/BotSpawn"), botPosition, Quaternion.identity) as GameObject;
					mySpawnPoint.transform.eulerAngles = new Vector3 (-90, 0, 0);
					currentObject.GetComponent<ProgrammableObject>().respawnPoint = mySpawnPoint;

					break;

				default:
					// Untagged or other tags get no parent.
					currentObject.transform.parent = null;
					print ("no parent");
					break;
			}

			//adding clone to level object list
			sceneManager.GetComponent<SceneManagement> ().userLevelSaveHandler.GetComponent<LevelObjects> ().levelObjects.Add (currentObject);

			//remembering clone correctly in logic board
			if (currentObject.GetComponent<CharacterIconGenerate> ()) {
				// Puts a fixed icon for the character into the first empty slot of ObjectsPanel.
				currentObject.GetComponent<CharacterIconGenerate> ().FillSlots (currentObject);
			}

			//reduce counter
			if (counter != 99) {
				// Each placement uses one, e.g. 3 becomes 2. A value of 99 stays unchanged.
				counter -= 1;
			}
			//if counter = 0 => make sprite transparent
			if (counter == 0) {
				// At 0 the icon is dimmed to 30% alpha, and OnPointerDown then ignores it.
				GetComponent<Image> ().color = new Color (1, 1, 1, 0.3f);
			}
		}

		// The ghost is removed whether or not anything was placed.
		Destroy (myCurrentObject);	
	}

	#endregion Event System

}
