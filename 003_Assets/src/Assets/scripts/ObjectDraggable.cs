/*
 * Lets the player drag a placed object with the pointer in the level editor and deletes it when
 * the drag ends over the recycle bin. OnBeginDrag stores the offset between pointer and object,
 * and OnDrag moves the object by that offset. OnEndDrag either records the new start position or,
 * when touchedRecycle was set by a recycle trigger, removes the object from the SceneManagement
 * lists and save handlers by tag and name, then destroys it after a short delay. OnDestroy then
 * takes it out of the level object list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;

public class ObjectDraggable : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

    /// <summary>
    /// Offset from the object's pivot to the pointer, in world units, taken at drag start so the
    /// grab point stays under the pointer instead of the pivot snapping to it.
    /// </summary>
    private Vector3 offset;
	/// <summary>
	/// Set and cleared by the recycle bin's trigger and collision callbacks; OnEndDrag reads it to
	/// choose between deleting and keeping the object.
	/// </summary>
	public bool touchedRecycle;
	private GameObject sceneManager;
	/// <summary>
	/// Set in OnApplicationQuit so that OnDestroy skips list cleanup while the application shuts
	/// down.
	/// </summary>
	private bool isQuitting;
	private GameObject teleIcon;
	/// <summary>
	/// Last resting position, updated after every drag that does not end in the bin.
	/// </summary>
	public Vector3 objectStartPos;
	public bool iCanDragObject;
	/// <summary>
	/// After a switch is recycled this refers to the same list as the PowerScript's
	/// mySwitchObjects, not a copy.
	/// </summary>
	private List<GameObject> tempList = new List<GameObject>();
    
    void Start()
    {
        sceneManager = GameObject.Find("SceneManagment");
        teleIcon = GameObject.Find("TeleporterIcon");
        objectStartPos = gameObject.transform.position;
		iCanDragObject = true;
    }

	void OnApplicationQuit ()
	{
		isQuitting = true;
	}
    //remove objects from scene list when they are destroyed
    void OnDestroy() 
    {
	    // Skipped on quit, when SceneManagement reports a change of scene, and when there is no
	    // save handler, so the list is only edited for objects removed while the level stays
	    // loaded.
	    if (!isQuitting && sceneManager && !sceneManager.GetComponent<SceneManagement>().changeOfScene) {
			if (sceneManager.GetComponent<SceneManagement>().userLevelSaveHandler) {
	        	sceneManager.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects.Remove(gameObject);
			}
	    }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
		// Drags are ignored while the right mouse button is held or while iCanDragObject is false.
		if (!Input.GetMouseButton(1) && iCanDragObject) {
	        var pointerWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, transform.position.z));
	        // The pointer is converted at the object's z, and z is then forced to the object's z
	        // so the object stays in its plane.
	        pointerWorldPos.z = transform.position.z;      
	
	        // Example: with the object at (2, 0) and the pointer at (2.5, 0.5), the offset is
	        // (0.5, 0.5); moving the pointer to (4, 1) in OnDrag places the object at (3.5, 0.5).
	        offset = pointerWorldPos - transform.position ;
		}
    }
   
    public void OnDrag(PointerEventData eventData)
    {
		if (!Input.GetMouseButton(1) && iCanDragObject) {
	        var pointerWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, transform.position.z));
	        pointerWorldPos.z = transform.position.z;
	        transform.position = pointerWorldPos - offset;
		}
    }
	IEnumerator DelayedDelete ()
	{
		// Every character under PlayersHolder refreshes its respawn; for a deleted player this
		// runs after its respawn was removed and the list renumbered.
		foreach (Transform player in GameObject.Find("PlayersHolder").transform)
		{
			player.GetComponent<ProgrammableObject>().UpdateOriginalRespawn();
		}
		// OnDestroy runs after the quarter-second wait and takes the object out of the level
		// object list.
		yield return new WaitForSeconds(0.25f);
		Destroy(gameObject);
	}
    public void OnEndDrag(PointerEventData eventData)
    {
		print ("up " + touchedRecycle);
		if (touchedRecycle) {
			//handle character deletion
			if(gameObject.tag == "Player")
			{
				sceneManager.GetComponent<SceneManagement>().players.Remove(gameObject);
				sceneManager.GetComponent<SceneManagement>().allCodePanels.Remove(GetComponent<GenerateCodePanel> ().myCodePanel);
				Destroy(GetComponent<GenerateCodePanel> ().myCodePanel); //remove codepanel
				// currentRespawn is used as an index into respawns, so it must match the list
				// order; RenumberRespawns runs after the removal so the remaining respawns are
				// renumbered before the marker is destroyed.
				int respawnToRemove = gameObject.GetComponent<ProgrammableObject>().currentRespawn;
				GameObject respawnToDelete = sceneManager.GetComponent<SceneManagement>().respawns[respawnToRemove];
				sceneManager.GetComponent<SceneManagement>().respawns.Remove (respawnToDelete);
				sceneManager.GetComponent<SceneManagement>().RenumberRespawns();
				Destroy(respawnToDelete);
				foreach (GameObject item in GetComponent<ProgrammableObject>().myObjectIcons) {
					// Each icon dropped on the character is destroyed and its slot is reset: the
					// slot image goes back to white with alpha 100 of 255, and the ObjectHolder
					// loses its icon name and linked character.
					item.transform.parent.GetComponent<Image>().color = new Color32(255, 255, 255, 100);
					item.transform.GetComponentInParent<ObjectHolder>().iconOver = false;
					item.transform.GetComponentInParent<ObjectHolder>().iconName = string.Empty;
					item.transform.GetComponentInParent<ObjectHolder>().myCharacterLinkedToObject = string.Empty;
					Destroy(item); //remove vestiges of item that used to be dragged onto the character
				}
				// Name checks use Contains, so a player whose name holds "Switch" or "Loop" sets
				// the matching build button's counter back to 1 and makes its first child image
				// fully opaque.
				if(name.Contains("Switch"))
				{
					GameObject switchButton = GameObject.Find ("BSwitch");
					switchButton.GetComponentInChildren<BuildPrefabClick>().counter = 1;
					switchButton.transform.GetChild(0).GetComponent<Image>().color 
							= new Color(1, 1, 1, 1);
				}
				if(name.Contains("Loop"))
				{
					GameObject loopButton = GameObject.Find ("BLoop");
					loopButton.GetComponentInChildren<BuildPrefabClick>().counter = 1;
					loopButton.transform.GetChild(0).GetComponent<Image>().color 
							= new Color(1, 1, 1, 1);
				}
			}
			else //manually remove
			{
				// The name and tag checks below are separate ifs, so an object that matches
				// several of them runs each matching cleanup.
				if(name.Contains("Violum"))
				{
					sceneManager.GetComponent<SceneManagement>().collectViolumSaveHandler.GetComponent<ViolumSave> ().collectViolum.Remove(gameObject);
					// One fewer violum is needed, and the new count is written to the text under
					// TeleportPanel.
					sceneManager.GetComponent<SceneManagement>().violumNeeded -= 1;
					GameObject.Find("TeleportPanel").GetComponentInChildren<Text>().text = sceneManager.GetComponent<SceneManagement>().violumNeeded.ToString();
				}
				if(name.Contains("Teleporter"))
				{
					print ("del telly");
					teleIcon.GetComponent<BuildPrefabClick>().counter = 1;
					teleIcon.GetComponent<Image>().color 
							= new Color(1, 1, 1, 1);
				}
				if(name.Contains("Switch"))
				{
					// The switch objects list is taken before the code panel is destroyed, and
					// then every object in it is destroyed.
					tempList = GetComponent<PowerScript>().mySwitchObjects;
					sceneManager.GetComponent<SceneManagement>().switchSaveHandler.GetComponent<SwitchSave>().allSwitches.Remove(gameObject);
					sceneManager.GetComponent<SceneManagement>().allCodePanels.Remove(GetComponent<GenerateCodePanel> ().myCodePanel);
					Destroy(GetComponent<GenerateCodePanel> ().myCodePanel); //remove codepanel
					for (int i = 0; i < tempList.Count; i++)
					{
						Destroy(tempList[i]);
					}
				}

				if(gameObject.tag == "Respawn")
				{
					sceneManager.GetComponent<SceneManagement>().respawns.Remove(gameObject);
					sceneManager.GetComponent<SceneManagement>().RenumberRespawns();
				}

				if(gameObject.tag == "Collectible")
				{
					sceneManager.GetComponent<SceneManagement>().collectBlockSaveHandler.GetComponent<CollectBlockSave>().collectBlocks.Remove(gameObject);
				}
				
				if(gameObject.tag == "MiniBot")
				{
					sceneManager.GetComponent<SceneManagement>().allCodePanels.Remove(GetComponent<GenerateCodePanel> ().myCodePanel);
					Destroy(GetComponent<GenerateCodePanel> ().myCodePanel); //remove codepanel
					// A MiniBot also loses its code panel, its save entry, myRock and
					// respawnPoint.
					sceneManager.GetComponent<SceneManagement>().botSaveHandler.GetComponent<BotsSave>().allBots.Remove(gameObject);
					Destroy(gameObject.GetComponent<ProgrammableObject>().myRock);
					Destroy(gameObject.GetComponent<ProgrammableObject>().respawnPoint);
				}
			}
			// Any recycled object with a ProgrammableObject gets MouseOut and loses its code area,
			// whatever its tag.
			if (GetComponent<ProgrammableObject> ()) {
				GetComponent<ProgrammableObject>().MouseOut();
				Destroy(GetComponent<ProgrammableObject>().myCodeArea);
			}
			// Resets the bin's sprite to closed before the delayed delete starts.
			GameObject.Find("Recycle").GetComponent<Recycle2D>().TriggeredOff();
			StartCoroutine(DelayedDelete());
		} else {
			// A kept object records where it was dropped as its new start position.
			objectStartPos = gameObject.transform.position;
		}
    }
}
