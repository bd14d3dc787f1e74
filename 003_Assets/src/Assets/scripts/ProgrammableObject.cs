using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;

// Loop, Switch, the MiniBots and every object the child programs: a click selects it and opens its code panel
// (a locked MiniBot opens the hack panel instead), a long press makes its icon, and it goes back to its checkpoint.
public class ProgrammableObject : MonoBehaviour {

	public bool isShowing;
	public bool touchingGround;
	public float durationThreshold = 1f;

	public GameObject myCodeArea;
	public GameObject myBody;
	public GameObject myHighlight;
	public GameObject myCountdown;
	public GameObject hackPanel;
	public GameObject myRock;
	public GameObject respawnPoint;
	public GameObject originalRespawn;
	public GameObject iconPrefab;
	public string originalLayer;

	public AudioClip invisible;
	public AudioClip noRoom;

	public RaycastHit2D hit; //head-room above, for growing
	public bool canGrow;
	public bool hasPower;
	public bool nonWaypoint;
	public bool notClickable;
	public bool needsHack;
	public string hackCode = "000";

	public float[] speedDelay = new float[3]; //frames MoveX runs for speeds 5, 10 and 15
	public float speedForce = 1f;
	public int jumpForce;
	public int currentRespawn;

	public List<GameObject> myObjectIcons = new List<GameObject>();
	public Sprite[] myCurrentSpriteForIcon = new Sprite[2]; //[0] off, [1] on
	public int currentSpriteIndex;

	private GameObject sceneManager;
	private bool isPointerDown;
	private bool longPressTriggered;
	private float timePressStarted;
	private GameObject myCurrentIcon;

	void Start () {
		sceneManager = GameObject.Find ("SceneManagment");
	}

	void FixedUpdate () {
		hit = new RaycastHit2D ();
		foreach (RaycastHit2D above in Physics2D.RaycastAll (transform.position, Vector2.up, float.PositiveInfinity, ~0)) {
			if (above.collider.GetComponentInParent<ProgrammableObject> () != this) {
				hit = above;
				break;
			}
		}
	}

	void OnMouseDown () {
		isPointerDown = true;
		longPressTriggered = false;
		timePressStarted = Time.time;
	}

	void Update () {
		if (isPointerDown && !longPressTriggered && iconPrefab && Time.time - timePressStarted > durationThreshold) {
			longPressTriggered = true;
			GameObject codeArea = GameObject.Find ("CodeArea");
			Vector3 instPos = new Vector3 (Input.mousePosition.x + 20, Input.mousePosition.y - 20, Input.mousePosition.z);
			myCurrentIcon = Instantiate (iconPrefab, instPos, Quaternion.identity) as GameObject;
			myCurrentIcon.transform.SetParent (codeArea.transform);
			myCurrentIcon.transform.localScale = new Vector3 (1, 1, 1);
			myCurrentIcon.GetComponent<Image> ().sprite = myCurrentSpriteForIcon [currentSpriteIndex];
			IconDraggable icon = myCurrentIcon.GetComponent<IconDraggable> ();
			icon.setIconParent = codeArea.transform;
			icon.myCharacterLink = gameObject;
			icon.justInstantiated = true;
			icon.InstDragMe ();
		}
	}

	void OnMouseDrag () {
		if (myCurrentIcon) {
			myCurrentIcon.transform.position = Input.mousePosition;
		}
	}

	void OnMouseUp () {
		if (myCurrentIcon) {
			myCurrentIcon.GetComponent<IconDraggable> ().InstDropMe ();
		} else if (isPointerDown && !longPressTriggered && !notClickable) {
			if (needsHack) {
				OpenHackPanel ();
			} else {
				CharacterSwitch ();
			}
		}
		MouseOut ();
	}

	//a locked MiniBot: the child enters its code in play, and sets it in the editor
	void OpenHackPanel () {
		hackPanel.SetActive (true);
		HackPanel panel = hackPanel.GetComponentInChildren<HackPanel> ();
		panel.linkedObject = gameObject;
		bool editing = sceneManager.GetComponent<SceneManagement> ().editorModeActive;
		panel.enterButton.SetActive (!editing);
		panel.setCodeButton.SetActive (editing);
		if (editing) {
			panel.SetCodeReadOut (int.Parse (hackCode.Substring (0, 1)), int.Parse (hackCode.Substring (1, 1)), int.Parse (hackCode.Substring (2, 1)));
		}
		panel.GetComponent<AudioSource> ().clip = panel.open;
		panel.GetComponent<AudioSource> ().Play ();
	}

	//make this the selected object: its code panel opens, the previous one closes, and the camera follows it
	public void CharacterSwitch () {
		sceneManager = GameObject.Find ("SceneManagment");
		SceneManagement manager = sceneManager.GetComponent<SceneManagement> ();
		GameObject previous = manager.activeObject;
		if (previous && previous != gameObject && previous.GetComponent<ProgrammableObject> ()) {
			if (previous.GetComponent<ProgrammableObject> ().isShowing) {
				previous.GetComponent<ProgrammableObject> ().ToggleCodeArea ();
			}
			if (previous.GetComponent<ProgrammableObject> ().myHighlight) {
				previous.GetComponent<ProgrammableObject> ().myHighlight.SetActive (false);
			}
		}
		manager.activeObject = gameObject;
		if (manager.players.Contains (gameObject)) {
			manager.activePlayer = gameObject;
		}
		if (!isShowing) {
			ToggleCodeArea ();
		}
		if (myHighlight) {
			myHighlight.SetActive (true);
		}
		GameObject theCamera = GameObject.Find ("MainCamera");
		theCamera.GetComponent<ProCamera2D> ().RemoveAllCameraTargets (0);
		theCamera.GetComponent<ProCamera2D> ().AddCameraTarget (transform, 1f, 1f, 0, new Vector2 (0, 0));
	}

	//open or close this object's code panel
	public void ToggleCodeArea () {
		SceneManagement manager = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ();
		if (isShowing) {
			if (myCodeArea.GetComponent<CodePanelSetUp> ()) {
				myCodeArea.transform.position = myCodeArea.GetComponent<CodePanelSetUp> ().myOffsetCodePos.transform.position;
			} else {
				myCodeArea.transform.position = myCodeArea.GetComponent<CodePanelPrefabSetUp> ().myOffsetCodePos.transform.position;
			}
			myCodeArea.tag = "NotObjectCodePanel";
			isShowing = false;
			if (manager.activeCodePanel == myCodeArea) {
				manager.activeCodePanel = null;
				manager.activeCodePanelName = string.Empty;
			}
		} else {
			myCodeArea.transform.position = GameObject.Find ("CodePanelPosition").transform.position;
			myCodeArea.tag = "ObjectCodePanel";
			isShowing = true;
			manager.activeCodePanel = myCodeArea;
			manager.activeCodePanelName = myCodeArea.name;
		}
	}

	//back to its checkpoint (a MiniBot to its spawn point), motion stopped
	public void RespawnMe () {
		SceneManagement manager = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ();
		if (gameObject.tag == "Player") {
			transform.position = manager.respawns [currentRespawn].transform.position;
		} else {
			transform.position = respawnPoint.transform.position;
		}
		if (GetComponent<PlayerInput> ()) {
			GetComponent<PlayerInput> ().runSpeed = 0;
			GetComponent<PlayerInput> ().currentSpeed = 0;
			GetComponent<PlayerInput> ().jumpHeight = 0;
		}
	}

	public void UpdateOriginalRespawn () {
		if (originalRespawn) {
			currentRespawn = originalRespawn.GetComponentInChildren<RespawnScript> ().myRespawnNumber;
		}
	}

	//forget a press in progress (the object is about to go)
	public void MouseOut () {
		isPointerDown = false;
		longPressTriggered = false;
		myCurrentIcon = null;
	}
}
