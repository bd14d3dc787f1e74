/*
 * Saves and restores the code blocks placed on one code panel, for the current level and save
 * slot. SetMeUpForSaving walks the descendants of myCodePanel that carry DragAndSnap, turns each
 * into a SaveBlockClass record chosen by its block type, and writes the list to ES2 local storage
 * or, for online accounts, through UploadCodeBlockData. LoadAllData copies level, folder, URL and
 * token from the GameManager, then BeginLoadingProcess reads the list locally or through
 * DownloadCodeBlockData, instantiates each prefab beside this object and restores its per-type
 * settings. Start must run first, because both paths use the GameManager and SceneManagment
 * objects it finds. Both paths switch SceneManagement.canConnectBlocks off while they work and
 * back on at the end.
 */
using UnityEngine;
using System.Collections. Generic;
using UnityEngine. UI;
using System.Collections;

/// <summary>
/// Sits under a code panel object; the parent's name with "CodePanel" removed names the scene
/// object the blocks act on.
/// </summary>
public class CodeBlockLoad : MonoBehaviour {

	public string myCodeBlock;
	public string myCodeBlockParent;
	public GameObject myCodedObject;
	public string dropdownValue;
	public string numberValue;
	public string signValue;
	public string levelName;
	public string saveFolder;
	/// <summary>
	/// Shared by saving and loading: rebuilt by SetMeUpForSaving, replaced by a successful download
	/// or a local load, then read by BeginLoadingProcess.
	/// </summary>
	public List<SaveBlockClass> savedBlocksSetList = new List<SaveBlockClass> ();
	public List<string> mystrlist = new List<string>();
	public List<GameObject> myPreloadedBlocks = new List<GameObject>();
	/// <summary>
	/// Copied from GameManager.schoolUrl; the upload and download methods add query parameters to
	/// it.
	/// </summary>
	private string myURL;
	private string authToken;
	private string playerID;
	public bool wasSaved;
	GameObject gManager;
	public bool hasPreloadedBlocks;
	public GameObject myCodePanel;
	/// <summary>
	/// Slot suffix used in every local path and web file name, so panels with different values keep
	/// separate records.
	/// </summary>
	public string mySaveFile;
	private GameObject sceneManager;

	/// <summary>
	/// Relies on levelName, saveFolder and authToken having been set by LoadAllData beforehand.
	/// </summary>
	IEnumerator BeginLoadingProcess () {
		GameObject sceneMan = GameObject.Find ("SceneManagment");
		// Blocks may not snap together while the spawned ones are being placed.
		sceneMan.GetComponent<SceneManagement> ().canConnectBlocks = false;
		playerID = gManager.GetComponent<GameManager> ().playerID;
		print ("I should load " + mySaveFile + " for " + transform.parent.name);
		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			print ("online load");
			// Waits for the download; on failure savedBlocksSetList keeps whatever it held before.
			yield return StartCoroutine (DownloadCodeBlockData ("CodePanels" + mySaveFile + levelName));
		} else {
			// Path example: playerID "p1", saveFolder "S", levelName "L1", mySaveFile "A" gives
			// "p1SL1ACodePanels.txt?tag=CodePanelsL1". If nothing exists there, the list is left
			// unchanged and whatever it holds is spawned.
			if (ES2.Exists (playerID + saveFolder + levelName + mySaveFile + "CodePanels.txt?tag=CodePanels" + levelName)) {
				savedBlocksSetList = ES2.LoadList<SaveBlockClass> (playerID + saveFolder + levelName + mySaveFile + "CodePanels.txt?tag=CodePanels" + levelName);	
				print ("i loaded file");
			}
		}

		for (int i = 0; i < savedBlocksSetList.Count; i++) {
			string blockName = savedBlocksSetList [i].blockName;  
			print ("loading...");
			print (savedBlocksSetList [i].blockName);
			// This spawn position is temporary; the saved local position overwrites it once the
			// block is reparented.
			Vector3 spawnPos = new Vector3 (100f, 100f, UnityEngine.Random.Range (-100f, 100f));
			Vector3 savedPos = savedBlocksSetList [i].blockPosition;
			// The prefab is looked up by the saved block name, which the save stored with
			// "(Clone)" removed so it matches the asset name under Resources/Prefabs.
			GameObject newBlock = Instantiate (Resources.Load ("Prefabs/" + blockName), spawnPos, Quaternion.identity) as GameObject;

			// Parent first so the saved localPosition is read in the parent's space, the same
			// space the save measured it in.
			newBlock.transform.SetParent (transform.parent);

			newBlock.transform.localPosition = savedPos;

			// SetParent keeps world scale by default, so the local scale is reset to one
			// explicitly.
			newBlock.transform.localScale = new Vector3 (1, 1, 1);
			newBlock.GetComponent<BlockDraggable> ().overThisPanel = transform.parent.gameObject;
			string myblocktype = newBlock.GetComponent<DragAndSnap> ().blockType;

			// Only the listed types get extra settings; any other block type is restored with
			// position alone.
			switch (myblocktype) {
			case "keyPress":

				newBlock.GetComponent<CodeBlockDrag> ().codedObject = myCodedObject;
				newBlock.GetComponentInChildren<Dropdown> ().captionText.text = savedBlocksSetList [i].dropdownValue;
				string newString = savedBlocksSetList [i].dropdownValue;
				// Arrow captions are saved as "Right", "Up" and so on, while KeyCode names are
				// "RightArrow", "UpArrow"; other captions such as "Space" parse as they are.
				// Enum.Parse throws on a caption that names no KeyCode.
				if (newString == "Right" || newString == "Left" || newString == "Up" || newString == "Down") {
					newString += "Arrow";
				}
				// A caption of the literal text "null" leaves setKey at its prefab value.
				if (newString != "null") {
					newBlock.GetComponent<CodeBlockDrag> ().setKey = (KeyCode)System.Enum.Parse (typeof(KeyCode), newString);
				}
				break;
			case "changeX":
				newBlock.GetComponentInChildren<Dropdown> ().captionText.text = savedBlocksSetList [i].dropdownValue;
				// value1 holds the sign that the save read from ChangeXBlock.sign.
				newBlock.GetComponent<ChangeXBlock> ().SetValueOnLoad (savedBlocksSetList [i].value1, savedBlocksSetList [i].dropdownValue);
				break;
			case "changeY":
				newBlock.GetComponentInChildren<Dropdown> ().captionText.text = savedBlocksSetList [i].dropdownValue;
				newBlock.GetComponent<ChangeXBlock> ().SetValueOnLoad (savedBlocksSetList [i].value1, savedBlocksSetList [i].dropdownValue);

				break;
			case "repeat":
				newBlock.GetComponent<CodeBlockRepeat> ().codedObject = myCodedObject;
				newBlock.GetComponentInChildren<Dropdown> ().captionText.text = savedBlocksSetList [i].dropdownValue;
				// Repeat, power, changeSize and showHide blocks store no sign, so an empty string
				// is passed.
				newBlock.GetComponent<ChangeXBlock> ().SetValueOnLoad (string.Empty, savedBlocksSetList [i].dropdownValue);
				break;
			case "mainLoop":
				newBlock.GetComponent<CodeBlockDrag> ().codedObject = myCodedObject;
				break;
			case "power":
				newBlock.GetComponentInChildren<Dropdown> ().captionText.text = savedBlocksSetList [i].dropdownValue;
				newBlock.GetComponent<ChangeXBlock> ().SetValueOnLoad (string.Empty, savedBlocksSetList [i].dropdownValue);
				break;
			case "changeSize":
				newBlock.GetComponentInChildren<Dropdown> ().captionText.text = savedBlocksSetList [i].dropdownValue;
				newBlock.GetComponent<ChangeXBlock> ().SetValueOnLoad (string.Empty, savedBlocksSetList [i].dropdownValue);
				// value1 holds the dropdown index written with ToString during saving; int.Parse
				// throws if it is empty or not a number.
				newBlock.GetComponentInChildren<Dropdown> ().value = int.Parse (savedBlocksSetList [i].value1);
				break;
	
			case "showHide":
				newBlock.GetComponentInChildren<Dropdown> ().captionText.text = savedBlocksSetList [i].dropdownValue;
				newBlock.GetComponent<ChangeXBlock> ().SetValueOnLoad (string.Empty, savedBlocksSetList [i].dropdownValue);
				newBlock.GetComponentInChildren<Dropdown> ().value = int.Parse (savedBlocksSetList [i].value1);
				break;
			case "ifTouching":
				newBlock.GetComponent<CodeBlockDrag> ().codedObject = myCodedObject;
				// value1 is the saved ifTouch value and value2 the icon name; LateStart runs after
				// iconName is set so the holder uses the restored name.
				newBlock.GetComponent<CodeBlockDrag> ().ifTouch = savedBlocksSetList [i].value1;

				Transform touchingHolder = newBlock.transform.Find("TouchingSlot");
				touchingHolder.GetComponent<ObjectHolder> ().iconName = savedBlocksSetList [i].value2;
				touchingHolder.GetComponent<ObjectHolder> ().LateStart ();
				break;

			}
		}
		sceneMan.GetComponent<SceneManagement> ().canConnectBlocks = true;
		yield return null;
	}

	/// <summary>
	/// Must be started after Start has found the GameManager; it refreshes the settings that the
	/// storage path and web request depend on, then runs the load to completion.
	/// </summary>
	public IEnumerator LoadAllData () {

		levelName = gManager.GetComponent<GameManager> ().levelToStart;
		saveFolder = gManager.GetComponent<GameManager> ().saveFolder;
		myURL =  gManager.GetComponent<GameManager> ().schoolUrl;
		authToken = gManager.GetComponent<GameManager> ().playerAuthToken;

		yield return StartCoroutine (BeginLoadingProcess ());
		yield return null;
	}


	/// <summary>
	/// Example: a parent named "PlayerCodePanel" makes this look up a scene object named "Player".
	/// </summary>
	void Start(){
		gManager = GameObject.Find ("GameManager");
		sceneManager = GameObject.Find ("SceneManagment");
		string newString = transform.parent.name.Replace ("CodePanel", string.Empty);
		myCodedObject = GameObject.Find (newString);
	}
	/// <summary>
	/// Starts from the parent, so childObject's own tag is never tested; returns the nearest
	/// ancestor with the tag, or null after reaching the root.
	/// </summary>
	public static GameObject FindParentWithTag(GameObject childObject, string tag)
	{
		Transform t = childObject.transform;

		while (t.parent != null) {
			if (t.parent.tag == tag) {
				return t.parent.gameObject;
			}
			t = t.parent.transform;
		}
		return null; // Could not find a parent with given tag.
	}

	public IEnumerator SetMeUpForSaving(){
		levelName = gManager.GetComponent<GameManager> ().levelToStart;
		saveFolder = gManager.GetComponent<GameManager> ().saveFolder;
		myURL =  gManager.GetComponent<GameManager> ().schoolUrl;
		authToken = gManager.GetComponent<GameManager> ().playerAuthToken;
		GameObject thisWasOpen = null;
		// Cleared so the list holds only blocks present now; an empty panel saves an empty list,
		// which the online path turns into a delete.
		savedBlocksSetList.Clear ();  

		// The panel is moved to its offset position before positions are read; it carries either
		// CodePanelSetUp or CodePanelPrefabSetUp.
		if (transform.parent.gameObject.GetComponent<CodePanelSetUp> ()) {
			transform.parent.position = transform.parent.gameObject.GetComponent<CodePanelSetUp> ().myOffsetCodePos.transform.position;
		} else {
			print (transform.parent.gameObject.name);
			transform.parent.position = transform.parent.gameObject.GetComponent<CodePanelPrefabSetUp> ().myOffsetCodePos.transform.position;
		}

		// The tag is changed for the duration of the save and restored at the end, together with
		// moving the panel back to CodePanelPosition.
		if (transform.parent.tag == "ObjectCodePanel") {
			thisWasOpen = transform.parent.gameObject;
			transform.parent.tag = "NotObjectCodePanel";//prevents both from loading
		}
		GameObject sceneMan = GameObject.Find ("SceneManagment");
		sceneMan.GetComponent<SceneManagement> ().canConnectBlocks = false;
		foreach (GameObject mytutsteps in sceneMan.GetComponent<SceneManagement> ().tutorialSteps) {
			mytutsteps.SetActive (false);
		}
		// The array is taken before any reparenting, so moving children below does not alter the
		// iteration; inactive children are not included.
		Transform[] allChildren = myCodePanel.GetComponentsInChildren <Transform> ();
		foreach (Transform child in allChildren){
			if (child.gameObject.GetComponent<DragAndSnap> ()) {
				string myblocktype = child.gameObject.GetComponent<DragAndSnap> ().blockType;
				Transform myparent = child.transform.parent;
				// Each block is briefly moved under this object's parent so localPosition is
				// measured in the space the loader restores into.
				child.transform.SetParent (transform.parent);


				switch (myblocktype) {
				case "keyPress":
					savedBlocksSetList.Add (new SaveBlockClass {
						blockName = child.gameObject.name.Replace ("(Clone)", string.Empty),
						blockType = myblocktype,
						blockPosition = child.transform.localPosition,
						dropdownValue = child.gameObject.GetComponentInChildren<Dropdown> ().captionText.text,
						value1 = string.Empty,
						value2 = string.Empty

					});
					break;
				case "changeX":
					savedBlocksSetList.Add (new SaveBlockClass {
						blockName = child.gameObject.name.Replace ("(Clone)", string.Empty),
						blockType = myblocktype,
						blockPosition = child.transform.localPosition,
						dropdownValue = child.gameObject.GetComponentInChildren<Dropdown> ().captionText.text,
						value1 = child.GetComponent<ChangeXBlock>().sign,
						value2 = string.Empty


					});

					break;
				case "changeY":
					savedBlocksSetList.Add (new SaveBlockClass {
						blockName = child.gameObject.name.Replace ("(Clone)", string.Empty),
						blockType = myblocktype,
						blockPosition = child.transform.localPosition,
						dropdownValue = child.gameObject.GetComponentInChildren<Dropdown> ().captionText.text,
						value1 = child.GetComponent<ChangeXBlock>().sign,
						value2 = string.Empty


					});

					break;
				case "power":
					savedBlocksSetList.Add (new SaveBlockClass {
						blockName = child.gameObject.name.Replace ("(Clone)", string.Empty),
						blockType = myblocktype,
						blockPosition = child.transform.localPosition,
						dropdownValue = child.gameObject.GetComponentInChildren<Dropdown> ().captionText.text,
						value1 = string.Empty,
						value2 = string.Empty


					});

					break;
				case "mainLoop":
					savedBlocksSetList.Add (new SaveBlockClass {
						blockName = child.gameObject.name.Replace ("(Clone)", string.Empty),
						blockType = myblocktype,
						blockPosition = child.transform.localPosition,
						dropdownValue = string.Empty,
						value1 = string.Empty,
						value2 = string.Empty


					});

					break;
				case "repeat":
					savedBlocksSetList.Add (new SaveBlockClass {
						blockName = child.gameObject.name.Replace ("(Clone)", string.Empty),
						blockType = myblocktype,
						blockPosition = child.transform.localPosition,
						dropdownValue = child.gameObject.GetComponentInChildren<Dropdown> ().captionText.text,
						value1 = string.Empty,
						value2 = string.Empty


					});

					break;

				case "ifTouching":
					// The icon name is stored without "(Clone)" so it matches the name the loader
					// hands back to ObjectHolder.
					savedBlocksSetList.Add (new SaveBlockClass {
						blockName = child.gameObject.name.Replace ("(Clone)", string.Empty),
						blockType = myblocktype,
						blockPosition = child.transform.localPosition,
						dropdownValue = string.Empty,
						value1 = child.gameObject.GetComponent<CodeBlockDrag>().ifTouch,
						value2 = child.gameObject.GetComponentInChildren<ObjectHolder>().iconName.Replace ("(Clone)", string.Empty)
					});
					break;

				case "changeSize":
					// For changeSize and showHide the dropdown index goes into value1, beside the
					// caption text.
					savedBlocksSetList.Add (new SaveBlockClass {
						blockName = child.gameObject.name.Replace ("(Clone)", string.Empty),
						blockType = myblocktype,
						blockPosition = child.transform.localPosition,
						dropdownValue = child.gameObject.GetComponentInChildren<Dropdown> ().captionText.text,
						value1 = child.gameObject.GetComponentInChildren<Dropdown> ().value.ToString (),
						value2 = string.Empty


					});

					break;
				case "showHide":
					savedBlocksSetList.Add (new SaveBlockClass {
						blockName = child.gameObject.name.Replace ("(Clone)", string.Empty),
						blockType = myblocktype,
						blockPosition = child.transform.localPosition,
						dropdownValue = child.gameObject.GetComponentInChildren<Dropdown> ().captionText.text,
						value1 = child.gameObject.GetComponentInChildren<Dropdown> ().value.ToString (),
						value2 = string.Empty


					});

					break;
				}



				// Restores the original parent so nesting between snapped blocks survives the
				// save.
				child.transform.SetParent (myparent);
			}
					
		}
		GameObject saveProgress = sceneManager.GetComponent<SceneManagement> ().saveProgress;
		playerID = gManager.GetComponent<GameManager> ().playerID;

		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			print ("online save");
			yield return StartCoroutine (UploadCodeBlockData (savedBlocksSetList, "CodePanels" + mySaveFile + levelName));
		} else {
			ES2.Save (savedBlocksSetList, playerID + saveFolder + levelName + mySaveFile + "CodePanels.txt?tag=CodePanels" + levelName);
			print ("i saved with " + mySaveFile);
			// Locally the save counter is updated right away; online, UploadCodeBlockData updates
			// it only when the request succeeds.
			saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
		}
		if (thisWasOpen) {
			thisWasOpen.tag = "ObjectCodePanel";
			thisWasOpen.transform.position = GameObject.Find ("CodePanelPosition").transform.position;
		}
		sceneMan.GetComponent<SceneManagement> ().canConnectBlocks = true; 
		yield return null;
	}





	/// <summary>
	/// The parameter hides the field of the same name; callers pass the field itself.
	/// </summary>
	public IEnumerator UploadCodeBlockData(List<SaveBlockClass> savedBlocksSetList, string tag){
		
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager> ().schoolID;
		string userName = gManager.GetComponent<GameManager> ().username;

		// The remote file name joins "CodePanels", saveFolder, mySaveFile, levelName and the
		// username; the school ID is sent as webusername.
		myURL = myURL + "?webfilename=" + "CodePanels" + saveFolder + mySaveFile + levelName + userName + "&webusername=" + schoolDB + "&webpassword=" + "YOUR_WEB_PASSWORD"; 

		// The auth token is used as the ES2 tag, the same tag DownloadCodeBlockData reads back.
		ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

		// An empty list removes the remote file instead of uploading nothing.
		if (savedBlocksSetList.Count > 0) {
			yield return StartCoroutine(web.Upload(savedBlocksSetList));
		} else {
			yield return StartCoroutine(web.Delete());
		}
		// Retries up to five more times while the error code is "00", logging each attempt.
		while (web.errorCode == "00" && uploadTry < 5)
		{
			Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
			uploadTry++;
			yield return StartCoroutine(web.Upload(savedBlocksSetList));
		}
		
		print ("ot of while try is " + uploadTry + "name is " + transform.parent.name);
		// The save counter advances only when the final request reports no error.
		if (!web.isError) {
			sceneManager.GetComponent<SceneManagement> ().saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
		}
		yield return null;
	}


	/// <summary>
	/// Uses the same URL and tag scheme as UploadCodeBlockData, so it reads what that method wrote.
	/// </summary>
	public IEnumerator DownloadCodeBlockData(string tag){
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager> ().schoolID;
		string userName = gManager.GetComponent<GameManager> ().username;

		myURL = myURL + "?webfilename=" + "CodePanels" + saveFolder + mySaveFile + levelName + userName + "&webusername=" + schoolDB + "&webpassword=" + "YOUR_WEB_PASSWORD";  

		ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

		yield return StartCoroutine(web.Download());
		while (web.errorCode == "00" && uploadTry < 5)
		{
			Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
			uploadTry++;
			yield return StartCoroutine(web.Download());
		}
		// On failure the list is left untouched, so the loader spawns its previous contents.
		if (web.isError)
		{
			Debug.LogError(web.errorCode + " FAILED " + web.error + "file " + mySaveFile);
		}
		else
		{
			savedBlocksSetList.Clear ();
			savedBlocksSetList = web.LoadList<SaveBlockClass> (authToken);
		}

		yield return null;
	}



	/// <summary>
	/// Stores the block's dropdown caption in dropdownValue.
	/// </summary>
	public void ValuesForKeyPressed(GameObject theBlock){
		dropdownValue = theBlock.GetComponentInChildren<Dropdown> ().captionText.text;
	}

	/// <summary>
	/// Stores the caption as numberValue and the block's ChangeXBlock sign as signValue.
	/// </summary>
	public void ValuesForChangeXY(GameObject theBlock){
		numberValue = theBlock.GetComponentInChildren<Dropdown> ().captionText.text;
		signValue = theBlock.GetComponent<ChangeXBlock> ().sign;
		print ("change num val " + signValue);


	}
}
