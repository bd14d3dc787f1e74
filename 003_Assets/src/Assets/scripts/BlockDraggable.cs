/*
 * Makes a code block in a visual-programming scene draggable: the player can pick it up, move it,
 * and drop it onto a programmable object's code panel, or drop it anywhere else to delete it.
 * OnBeginDrag (or InstBeginDrag) detaches the block and everything nested in it from its
 * controller and the block above, tags the subtree "Dragging" and reparents it to the active
 * object's code panel. While isDragging is set, FixedUpdate raycasts to decide whether the block
 * is over a panel and which object it targets. OnEndDrag (or InstEndDrag) then reads that state to
 * delete the block or snap it into place, restores tags and colliders, and reports drops to a
 * running tutorial. Subscribes to the editor/play mode events so that blocks created during play
 * mode are removed on entering editor mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class BlockDraggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler {

	/// <summary>
	/// Set by FixedUpdate while dragging; together with myCodedObjectTarget it decides at drop time
	/// whether the block is kept or deleted.
	/// </summary>
	private bool overPanel = false;
	private bool isDragging = false;
	private GameObject sceneMgr;
	public GameObject mySideBlock;
	public GameObject overThisPanel;
	public Vector3 blockOffset;
	/// <summary>
	/// Gap between the pointer and the block position when the drag starts, subtracted in OnDrag so
	/// the block does not jump to the pointer.
	/// </summary>
	private Vector3 offset = Vector3.zero;
	public Camera cam;
	/// <summary>
	/// A fixed block is clamped inside overThisPanel while dragged and is never retargeted by the
	/// mouse ray in FixedUpdate.
	/// </summary>
	public bool fixedBlock = false;
	public GameObject myHelpPanel;
	public Canvas canvas;
	public GameObject myCodedObjectTarget;
	public GameObject TutorialPane;
	public GameObject myFindBlock;
	public Sprite alternativeImage;
	/// <summary>
	/// overThisPanel as it was at drag start; OnEndDrag compares it with the final value to tell
	/// whether the block moved to another panel.
	/// </summary>
	private GameObject startOverThisPanel;
	private Texture2D cursorTexture;

	public bool leftHit = false;
	public bool rightHit = false;
	public string myCollectBlockPrefab;
	/// <summary>
	/// Lowest block in the chain under a fixed block, found in OnBeginDrag; it falls back to this
	/// block when nothing is attached below.
	/// </summary>
	GameObject foundBottomChildNew;
	bool hitAnIcon = false;
	/// <summary>
	/// Number of blocks in the fixed chain (this one included), used in OnDrag to raise the bottom
	/// limit so the whole chain stays inside the panel.
	/// </summary>
	float fixedBlocksCount;
	/// <summary>
	/// Set for every block that exists when play mode is entered; blocks without it are destroyed
	/// on entering editor mode.
	/// </summary>
	public bool addedInEditor = false;

	void Awake()
	{
		// Strips "(Clone)" so that an instantiated copy finds the same scene objects as its
		// prefab: a block named "Move(Clone)" looks up "MoveHelp" and "MoveIcon".
		sceneMgr = GameObject.Find ("SceneManagment");
		string myName = gameObject.name.Replace ("(Clone)", string.Empty);
		myHelpPanel = GameObject.Find (myName + "Help");
		TutorialPane = sceneMgr.GetComponent<SceneManagement> ().Tutorial;
		myFindBlock = GameObject.Find (myName + "Icon");
	}
		
	void Start()
	{
		GameObject gameMgr = GameObject.Find ("GameManager");
		cursorTexture = gameMgr.GetComponent<GameManager> ().cursorTexture;

		// Marks the matching FindBlock as changed so it can react to the new block; it is skipped
		// when no "<name>Icon" object exists.
		if (myFindBlock) 
		{
			myFindBlock.GetComponentInChildren<FindBlock> ().blockWasChanged = true; 
		}
	}

	void OnEnable()
	{
		// Subscribed only while enabled, and removed in OnDisable, so disabled or destroyed blocks
		// do not handle mode changes.
		TriggerEditorMode.enterEditorMode += EnterEditorMode;
		TriggerEditorMode.enterPlayMode += EnterPlayMode;
	}

	void OnDisable()
	{
		TriggerEditorMode.enterEditorMode -= EnterEditorMode;
		TriggerEditorMode.enterPlayMode -= EnterPlayMode;
	}

	public void EnterPlayMode()
	{
			addedInEditor = true;
	}

	public void EnterEditorMode()
	{
		// Blocks added after play mode began never had addedInEditor set, so returning to the
		// editor removes them.
		if(!addedInEditor)
		{
			Destroy(this.gameObject);
		}
	}

	public void OnPointerClick (PointerEventData eventData)
	{
        // A click does nothing unless help mode is on; it then restores the normal cursor, opens
        // this block's help panel, and ends help mode so only one help panel opens per activation.
        if (sceneMgr.GetComponent<SceneManagement>().helpModeActive == true)
		{
			Cursor.SetCursor (cursorTexture, Vector2.zero, CursorMode.Auto);
			myHelpPanel.GetComponent<HelpPanelScript> ().OnCall ();
			sceneMgr.GetComponent<SceneManagement> ().helpModeActive = false;
		}
	}

	public Vector3 SetPosition(Transform blockTransform, Vector3 inversePosition)
	{
		// Returns the block's local origin in world space; the second argument is not read.
		Vector3 sP = blockTransform.TransformPoint(Vector3.zero);
		print ("i am setting " + sP);
		return sP;
	}
		
	void FixedUpdate () 
	{
		// The checks run only between begin and end drag, and the flags are reset every physics
		// step, so they reflect the block's current position only.
		if(isDragging)
		{
			// Casts 100 units along the block's forward axis and collects every hit, so a panel
			// and an icon stacked along the ray can both be found.
			Vector3 fwd = transform.TransformDirection(Vector3.forward) * 100;
			RaycastHit[] hit = Physics.RaycastAll (transform.position, fwd, 100);

			overPanel = false;
			hitAnIcon = false;

			foreach (RaycastHit h in hit)
			{
				// Code panels whose parent is the SceneManagment object are ignored, so only
				// panels belonging to objects count as drop areas.
				if (h.collider.tag == "ObjectCodePanel" && h.collider.transform.parent.name != "SceneManagment")
				{		
					overPanel = true;
					overThisPanel = h.collider.gameObject;
				}

				if (h.collider.tag == "ObjectIcon") 
				{
					// Dropping on an object's icon targets the character that icon is linked to.
					myCodedObjectTarget = h.collider.transform.parent.GetComponent<IconDraggable> ().myCharacterLink;
					hitAnIcon = true;
				}
			}

			Ray pointer = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hitter;

			// A pointer ray that hits a ProgrammableObject makes it the target; a ray that hits
			// some other collider leaves the target as it was, and a ray that hits nothing clears
			// it unless an icon was hit this step.
			if (Physics.Raycast (pointer, out hitter))
			{
				Transform test = hitter.transform;

				if (test.GetComponent<ProgrammableObject> () && !fixedBlock)
				{
					print (test.name);
					myCodedObjectTarget = test.gameObject;
				}
			} 

			else
			{
				if (!hitAnIcon)
				{
					myCodedObjectTarget = null;
				}
			}
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// The pointer's screen x,y is paired with the block's own z, so offset has zero z and only
		// shifts the block in the plane.
		Vector3 v3 = new Vector3(eventData.position.x, eventData.position.y, transform.position.z);
		offset = v3 - transform.position;

		// Walks bottomAttached links down from this block, counting each one, so OnDrag can size
		// the clamp to the whole chain.
		if (fixedBlock)
		{
			fixedBlocksCount = 1;
			GameObject nextBlock = GetComponent<DragAndSnap> ().bottomAttached;
			if (nextBlock != null)
			{
				GameObject foundBottomChild = nextBlock;
				for (; nextBlock != null; nextBlock = nextBlock.GetComponent<DragAndSnap>().bottomAttached)
				{
					foundBottomChild = nextBlock;
					fixedBlocksCount++;
					// At a MainControl block the walk moves to its child named "footer", so the
					// next step follows the footer's bottomAttached and continues below the
					// enclosed body.
					if(foundBottomChild.tag == "MainControl") 
					{
						foreach (Transform t in foundBottomChild.transform) 
						{
							if (t.gameObject.name == "footer") 
							{
								foundBottomChild = t.gameObject;
								nextBlock = t.gameObject;
								print("found footer A");
							}
						}
					}
				}

				foundBottomChildNew = foundBottomChild;
				if (foundBottomChildNew == null) {
					foundBottomChildNew = this.gameObject;
				}
			} else
			{
				foundBottomChildNew = this.gameObject;
			}

			print ("fbc is " + fixedBlocksCount);
		}

		// ControlWrap blocks are never picked up on their own; everything else is detached and
		// marked as dragging.
		if (this.gameObject.tag != "ControlWrap") 
		{
			isDragging = true;
			print ("I normal begin draggy");
			GetComponent<DragAndSnap> ().joinHappened = false;
			GameObject controller = GetComponent<DragAndSnap> ().myController;
			overPanel = false;
			// A block inside a controller is removed from the controller's action list together
			// with its nested blocks before the controller rebuilds itself.
			if (controller != null)
			{
				Transform[] allChildren = gameObject.GetComponentsInChildren<Transform> ();

				foreach (Transform child in allChildren) 
				{
					// Only Action, MainControl and ControlWrap children are affected; their tag
					// becomes "Dragging" until OnEndDrag restores originalTag.
					if (child.gameObject.tag == "Action" || child.gameObject.tag == "MainControl" || child.gameObject.tag == "ControlWrap") 
					{
						if (mySideBlock != null && child.gameObject.GetComponent<BlockDraggable>() &&child.gameObject.GetComponent<BlockDraggable>().mySideBlock != null) 
						{
							Destroy (child.gameObject.GetComponent<BlockDraggable>().mySideBlock);
						}

						// Repeat controllers keep their list in CodeBlockRepeat, all other
						// controllers in CodeBlockDrag.
						if (controller.GetComponent<DragAndSnap> ().blockType == "repeat") 
						{
							controller.GetComponent<CodeBlockRepeat> ().myActionChildren.Remove (child.gameObject);
						} 
						else
						{
							controller.GetComponent<CodeBlockDrag> ().myActionChildren.Remove (child.gameObject);
						}

						child.gameObject.tag = "Dragging";
					}
				}
					
				// The controller rebuilds without the removed blocks, this block moves under the
				// active object's code panel, and the link to the block above is cut on both
				// sides.
				if (controller.GetComponent<DragAndSnap> ().blockType == "repeat")
				{
					controller.GetComponent<CodeBlockRepeat>().RemoveCodeBlocks();
					string codePanName = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ().activeObject.name;
					GameObject codePan = GameObject.Find (codePanName + "CodePanel");
					Transform codeContent = codePan.transform;
					transform.SetParent (codeContent);
					if (GetComponent<DragAndSnap> ().topAttached != null) 
					{
						GetComponent<DragAndSnap> ().topAttached.GetComponent<DragAndSnap> ().bottomAttached = null;
					}

					GetComponent<DragAndSnap> ().topAttached = null;
				}

				else
				{
					controller.GetComponent<CodeBlockDrag>().RemoveCodeBlocks();
					string codeName = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ().activeObject.name;
					GameObject codeP = GameObject.Find (codeName + "CodePanel");
					Transform codeCont = codeP.transform;
					transform.SetParent (codeCont);
					if (GetComponent<DragAndSnap> ().topAttached != null) 
					{
						GetComponent<DragAndSnap> ().topAttached.GetComponent<DragAndSnap> ().bottomAttached = null;
					}

					GetComponent<DragAndSnap> ().topAttached = null;
				}

				// Lets the controller resize its wrapper now that its contents have changed.
				if(controller.GetComponent<SetWrapSize> () != null)
				{
					controller.GetComponent<SetWrapSize> ().SetWrapper ();
				}
			}

			else
			{
				// A free-standing chain has all nested block colliders disabled; the loop also
				// covers this block, so its own collider is switched back on after the loop.
				Transform[] allChildren = gameObject.GetComponentsInChildren<Transform> ();

				foreach (Transform child in allChildren) 
				{
					if (child.gameObject.tag == "Action" || child.gameObject.tag == "MainControl" || child.gameObject.tag == "ControlWrap") 
					{
						child.gameObject.tag = "Dragging";
						if (child.GetComponent<BoxCollider2D> () != null)
						{
							child.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
						}
					}
				}
				gameObject.GetComponent<BoxCollider2D> ().enabled = true;

				// The block is reparented only when an object is active; the links to the block
				// above are cut either way.
				if (GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ().activeObject != null)
				{
					string codePanName = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ().activeObject.name;
					GameObject codePan = GameObject.Find (codePanName + "CodePanel");
					Transform codeContent = codePan.transform;
					transform.SetParent (codeContent);
				}
					
				if (GetComponent<DragAndSnap> ().topAttached != null) 
				{
					GetComponent<DragAndSnap> ().topAttached.GetComponent<DragAndSnap> ().bottomAttached = null;
				}
					
				GetComponent<DragAndSnap> ().topAttached = null;
			}
			// Taken after the detach so OnEndDrag can tell whether the drop moved the block to
			// another panel.
			startOverThisPanel = overThisPanel;
		}
	}
		
	public void OnDrag(PointerEventData eventData)
	{
		float panelWidth = 0; 
		float panelHeight = 100;
		Vector3 overBounds = new Vector3 (0, 50, 0);

		// Only fixed blocks are clamped, and only while overThisPanel is set; otherwise a fixed
		// block does not move at all.
		if (fixedBlock)
		{
			if(overThisPanel)
			{
				panelWidth = overThisPanel.GetComponent<BoxCollider> ().bounds.size.x;
				panelHeight = overThisPanel.GetComponent<BoxCollider> ().bounds.size.y;
				overBounds = gameObject.GetComponent<BoxCollider2D> ().bounds.size;
				Vector3 overLeftBounds = foundBottomChildNew.GetComponent<BoxCollider2D> ().bounds.size;
				Vector2 boundsCenter = gameObject.GetComponent<BoxCollider2D> ().bounds.center;

				// The limits are in world units: the horizontal range runs from half the block's
				// width to the collider width minus half the block's width, and the vertical range
				// from half a block below the panel's y down to the panel's y minus its height
				// plus the chain's height.
				float leftSide = panelWidth - overThisPanel.GetComponent<BoxCollider> ().bounds.size.x + (overBounds.x / 2);
				float rightSide = panelWidth - (overBounds.x / 2);
				float topSide = overThisPanel.transform.position.y - (overBounds.y / 2);
				// A lone block counts as half a block, so its bottom limit sits half a block above
				// the panel floor. For example, with panel y 300, height 200 and block height 40,
				// a lone block stops at 300-200+20 = 120 and a chain of three at 300-200+120 =
				// 220. The value stays at 0.5 until the next OnBeginDrag.
				if(fixedBlocksCount == 1)
				{
					fixedBlocksCount = .5f;
				}
				float bottomSide = overThisPanel.transform.position.y - panelHeight + (overBounds.y * fixedBlocksCount);
				print ("bottom bound s " + bottomSide);

				// diffX is the gap between the collider centre and the transform origin, so the
				// horizontal test uses the visible centre and the clamp shifts back by the same
				// amount.
				float diffX = boundsCenter.x - transform.position.x;
				if ((transform.position.x + diffX) >= rightSide) 
				{
					// leftHit and rightHit are only ever set to true here; nothing in this class
					// resets them.
					rightHit = true;
					print ("too far right " + rightSide);
				}
				if ((transform.position.x + diffX) <= leftSide) 
				{
					leftHit = true;
					print ("too far left " + leftSide);
				}

				if (boundsCenter.y >= topSide) 
				{
					print ("too far up");
				}
				if (boundsCenter.y <= bottomSide) 
				{
					print ("too far down");
				}

				Vector3 v3 = new Vector3(eventData.position.x, eventData.position.y, -5);
				v3.z = transform.position.z;
				v3 -= offset;
				// The final position is the pointer minus the start offset, clamped to the limits
				// above, with z fixed at -5.
				transform.position =  new Vector3(Mathf.Clamp(v3.x, leftSide - diffX, rightSide - diffX), Mathf.Clamp(v3.y, bottomSide, topSide), -5);
			}
		}

		else
		{
			Vector3 v3 = new Vector3(eventData.position.x, eventData.position.y, -5);
			v3.z = transform.position.z;
			v3 -= offset;
			// Unfixed blocks follow the pointer freely, keeping their current z.
			transform.position = v3;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (this.gameObject.tag != "ControlWrap") 
		{
			isDragging = false;
			GameObject controller = gameObject.GetComponent<DragAndSnap> ().myController;

			// A drop that is over no panel and has no target object deletes the block.
			if (overPanel == false && myCodedObjectTarget == null) 
			{
				Transform[] allChildren = gameObject.GetComponentsInChildren<Transform> ();

				foreach (Transform child in allChildren)
				{
					// Outside editor mode, each deleted block that has a palette icon adds one
					// back to that icon's block count; control sides, save blocks, icon parts and
					// footers are skipped.
					if (child.gameObject.tag != "ControlSide" && child.gameObject.tag != "MySaveBlock" && child.gameObject.tag != "ObjectIcon" && child.gameObject.tag != "ObjectIconSlot" && child.gameObject.name != "footer" && !sceneMgr.GetComponent<SceneManagement>().editorModeActive)
					{
						if (child.gameObject.GetComponent<DragAndSnap> () && child.gameObject.GetComponent<DragAndSnap> ().myIcon) 
						{
							GameObject child_header = child.gameObject.GetComponent<DragAndSnap> ().myIcon;
							child_header.GetComponent<PrefabClick> ().blockCount += 1;
							child_header.GetComponent<PrefabClick> ().SetBlockCounter ();
						}
					}
				}

				if (myFindBlock) 
				{
					myFindBlock.GetComponentInChildren<FindBlock> ().blockWasChanged = true;
				}
				// CleanUp runs before Destroy; the object is removed only at the end of the frame,
				// so the tutorial code below can still read its tag.
				sceneMgr.GetComponent<SceneManagement> ().CleanUp ();
				Destroy (this.gameObject);
			}

            else
			{
				// A MainControl block always gets a coded object: the target if there is one,
				// otherwise the active object. Only a real target moves it.
				if (gameObject.GetComponent<DragAndSnap> ().originalTag == "MainControl")
				{
					if (gameObject.GetComponent<DragAndSnap> ().blockType == "repeat")
					{
						if (myCodedObjectTarget == null) 
						{
							GetComponent<CodeBlockRepeat> ().codedObject = GameObject.Find("SceneManagment").GetComponent<SceneManagement> ().activeObject;
						}
													
						else
						{
							GetComponent<CodeBlockRepeat> ().codedObject = myCodedObjectTarget;
							GameObject runCode = myCodedObjectTarget.GetComponent<ProgrammableObject> ().myCodeArea;

							// The block joins the target's code area, every block in the subtree
							// records that area as its panel, and the block jumps to the panel's
							// drop marker. Either CodePanelSetUp or CodePanelPrefabSetUp supplies
							// the marker.
							transform.SetParent(runCode.transform);
							BlockDraggable[] allChildren = GetComponentsInChildren<BlockDraggable> ();

							foreach (BlockDraggable child in allChildren) 
							{
								child.overThisPanel = runCode;
							}

							Transform setBlockLocation = runCode.GetComponent<CodePanelSetUp> () ? runCode.GetComponent<CodePanelSetUp> ().dropMarker.transform : runCode.GetComponent<CodePanelPrefabSetUp> ().dropMarker.transform;
							transform.position = setBlockLocation.position;    
							GetComponent<AudioSource> ().Play ();
						}
					} 

					else
					{
						if (myCodedObjectTarget == null) 
						{
							GetComponent<CodeBlockDrag> ().codedObject = GameObject.Find("SceneManagment").GetComponent<SceneManagement> ().activeObject;
						}
													
						else
						{
							GetComponent<CodeBlockDrag> ().codedObject = myCodedObjectTarget;
							GameObject runCode = myCodedObjectTarget.GetComponent<ProgrammableObject> ().myCodeArea;

							transform.SetParent(runCode.transform);
							BlockDraggable[] allChildren = GetComponentsInChildren<BlockDraggable> ();

							foreach (BlockDraggable child in allChildren) 
							{
								child.overThisPanel = runCode;
							}

							if (runCode.GetComponent<CodePanelSetUp> ()) 
							{
								Transform setBlockLocation = runCode.GetComponent<CodePanelSetUp> ().dropMarker.transform;
								transform.position = setBlockLocation.position;
							} 

							else
							{
								Transform setBlockLocation = runCode.GetComponent<CodePanelPrefabSetUp> ().dropMarker.transform;
								transform.position = setBlockLocation.position;
							}
							
							GetComponent<AudioSource> ().Play ();
						}
					}
				} 
				
                else
				{
					// Other blocks move only when dropped on a target; dropped over a panel
					// without one, they stay where they were released.
					if (myCodedObjectTarget)
					{
						GameObject runCode = myCodedObjectTarget.GetComponent<ProgrammableObject> ().myCodeArea;

						transform.SetParent(runCode.transform);
						BlockDraggable[] allChildren = GetComponentsInChildren<BlockDraggable> ();

						foreach (BlockDraggable child in allChildren) 
						{
							child.overThisPanel = runCode;
						}

						Transform setBlockLocation = runCode.GetComponent<CodePanelSetUp> () ? runCode.GetComponent<CodePanelSetUp> ().dropMarker.transform : runCode.GetComponent<CodePanelPrefabSetUp> ().dropMarker.transform;
						transform.position = setBlockLocation.position;
						// Only this block's tag is restored here; the loop below restores the tags
						// of the whole subtree.
						gameObject.tag = GetComponent<DragAndSnap> ().originalTag;
						GetComponent<AudioSource> ().Play ();
					}
				}

				Transform[] allChildTransforms = gameObject.GetComponentsInChildren<Transform> ();

				foreach (Transform child in allChildTransforms)
				{
					// Each remaining child in the subtree gets its tag back from
					// DragAndSnap.originalTag and its collider re-enabled, reversing OnBeginDrag.
					if (child.gameObject.tag != "ControlSide" && child.gameObject.tag != "MySaveBlock" && child.gameObject.tag != "ObjectIcon" && child.gameObject.tag != "ObjectIconSlot")
					{
						child.gameObject.tag = child.gameObject.GetComponent<DragAndSnap> ().originalTag;
						if (child.gameObject.GetComponent<BoxCollider2D> ())
						{
							child.gameObject.GetComponent<BoxCollider2D> ().enabled = true;
						}

                        //if childs controller is same as parent (old parent whose child needs its controller removed)
                        if (child.gameObject.GetComponent<DragAndSnap>().myController == controller)
                        {
                            // Children that still point at the controller the block was dragged
                            // out of lose that link; links to any other controller are kept.
                            child.gameObject.GetComponent<DragAndSnap>().myController = null;
                        }
                    }
				}

				Vector3 keepZIndex = gameObject.transform.position;
				// Keeps x and y but puts the block back at z -5.
				Vector3 transformStart = new Vector3 (keepZIndex.x, gameObject.transform.position.y, -5);
				transform.position = transformStart;

				Vector3 posCheck = Camera.main.ScreenToWorldPoint (transform.position);
			}

			// A FindBlock is told about the change only when the block ended on a different panel
			// from the one it started on.
			if (startOverThisPanel != overThisPanel && myFindBlock)
			{
				myFindBlock.GetComponentInChildren<FindBlock> ().blockWasChanged = true;
				print ("new over panel");
			}
		}

		// While a tutorial runs, a dropped MainControl block is reported at once as
		// "<blockType>dropped" and becomes the tutorial's previousBlock; IfTutorial and
		// TutorialSegment are handled separately.
		if (sceneMgr.GetComponent<SceneManagement> ().tutorialRunning) 
		{			
			print ("on drop tag main drag " + this.gameObject.tag);
			if(this.gameObject.tag == "MainControl" && sceneMgr.GetComponent<SceneManagement> ().curentTutorial.name.Contains("IfTutorial"))
			{
				string tempText = GetComponent<DragAndSnap> ().blockType;
				sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<IfTutorial> ().previousBlock = this.gameObject;
				sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<IfTutorial>().ResponseReceiver (tempText + "dropped");
			}
			else if(this.gameObject.tag == "MainControl" )
			{				
				string tempText = GetComponent<DragAndSnap> ().blockType;
				sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<TutorialSegment> ().previousBlock = this.gameObject;
				sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<TutorialSegment>().ResponseReceiver (tempText + "dropped");
			}
			else
			{	
				// Other blocks are checked half a second later by CheckDrop, since their report
				// depends on what they are attached to.
				StartCoroutine ("CheckDrop");
			}
		}
	}
	IEnumerator CheckDrop()
	{
		// The check runs half a second after the drop, so it sees topAttached as it stands then
		// rather than at release.
		yield return new WaitForSeconds (0.5f);			
		if(sceneMgr.GetComponent<SceneManagement> ().curentTutorial.name.Contains("IfTutorial"))
		{
			// In an IfTutorial the drop counts only when the block sits directly under the
			// tutorial's previousBlock, and it becomes the new previousBlock only if the
			// tutorial's response field is set after the report.
			if(this.gameObject.GetComponent<DragAndSnap>().topAttached == sceneMgr.GetComponent<SceneManagement>().curentTutorial.GetComponent<IfTutorial>().previousBlock)
			{
				sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<IfTutorial>().ResponseReceiver (GetComponent<DragAndSnap> ().blockType + "dropped");
				if(sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<IfTutorial>().response)
					sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<IfTutorial> ().previousBlock = this.gameObject;
			}
			yield break;
		}
		print ("this top is " + this.gameObject.GetComponent<DragAndSnap> ().topAttached);
		print ("meed top is " + sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<TutorialSegment> ().previousBlock);
		// In other tutorials a block attached under previousBlock becomes the new previousBlock
		// before the drop is reported.
		if(this.gameObject.GetComponent<DragAndSnap>().topAttached ==  sceneMgr.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().previousBlock)
		{				
			string tempText = GetComponent<DragAndSnap> ().blockType;
			sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<TutorialSegment> ().previousBlock = this.gameObject;
			sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<TutorialSegment>().ResponseReceiver (tempText + "dropped");
		}
		yield return null;
	}


	/// <summary>
	/// Starts a drag without pointer data: it repeats OnBeginDrag's detach and tagging, but sets no
	/// offset, counts no fixed chain, destroys no side blocks, and reparents only when the code
	/// panel is found.
	/// </summary>
	public void InstBeginDrag()
	{
		if (this.gameObject.tag != "ControlWrap") 
		{
			GameObject controller = GetComponent<DragAndSnap> ().myController;
			isDragging = true;
			overPanel = false;
			// The controller case mirrors OnBeginDrag: remove from the action list, rebuild the
			// controller, move under the active code panel, cut the top link.
			if (controller != null)
			{
				Transform[] allChildren = gameObject.GetComponentsInChildren<Transform> ();

				foreach (Transform child in allChildren) 
				{
					if (child.gameObject.tag == "Action" || child.gameObject.tag == "MainControl" || child.gameObject.tag == "ControlWrap") 
					{
						if (controller.GetComponent<DragAndSnap> ().blockType == "repeat") 
						{
							controller.GetComponent<CodeBlockRepeat> ().myActionChildren.Remove (child.gameObject);
						} 

						else
						{
							controller.GetComponent<CodeBlockDrag> ().myActionChildren.Remove (child.gameObject);
						}

						child.gameObject.tag = "Dragging";
					}
				}
					
				if (controller.GetComponent<DragAndSnap> ().blockType == "repeat")
				{
					controller.GetComponent<CodeBlockRepeat>().RemoveCodeBlocks();
					string codePanName = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ().activeObject.name;
					GameObject codePan = GameObject.Find (codePanName + "CodePanel");
					if (codePan) 
					{
						Transform codeContent = codePan.transform;
						transform.SetParent (codeContent);
					}

					if (GetComponent<DragAndSnap> ().topAttached != null) 
					{
						GetComponent<DragAndSnap> ().topAttached.GetComponent<DragAndSnap> ().bottomAttached = null;
					}

					GetComponent<DragAndSnap> ().topAttached = null;
				} 

				else
				{
					controller.GetComponent<CodeBlockDrag>().RemoveCodeBlocks();
					string codeName = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ().activeObject.name;
					GameObject codeP = GameObject.Find (codeName + "CodePanel");
					if (codeP) 
					{
						Transform codeCont = codeP.transform;
						transform.SetParent (codeCont);
					}

					if (GetComponent<DragAndSnap> ().topAttached != null) 
					{
						GetComponent<DragAndSnap> ().topAttached.GetComponent<DragAndSnap> ().bottomAttached = null;
					}
						
					GetComponent<DragAndSnap> ().topAttached = null;
				}

				if (controller.GetComponent<SetWrapSize> () != null) 
				{
					controller.GetComponent<SetWrapSize> ().SetWrapper ();
				}
			}

			else
			{
				// A free block disables all nested block colliders and then re-enables its own, as
				// in OnBeginDrag.
				Transform[] allChildren = gameObject.GetComponentsInChildren<Transform> ();

				foreach (Transform child in allChildren) 
				{
					if (child.gameObject.tag == "Action" || child.gameObject.tag == "MainControl" || child.gameObject.tag == "ControlWrap") 
					{
						child.gameObject.tag = "Dragging";
						if (child.GetComponent<BoxCollider2D> () != null)
						{
							child.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
						}
					}
				}
				gameObject.GetComponent<BoxCollider2D> ().enabled = true;

				// The top link is cut even when no active object or code panel exists.
				if (GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ().activeObject != null)
				{
					string codePanName = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ().activeObject.name;
					GameObject codePan = GameObject.Find (codePanName + "CodePanel");
					if (codePan) 
					{
						Transform codeContent = codePan.transform;
						transform.SetParent (codeContent);
					}
				}

				if (GetComponent<DragAndSnap> ().topAttached != null) 
				{
					GetComponent<DragAndSnap> ().topAttached.GetComponent<DragAndSnap> ().bottomAttached = null;
				}
				GetComponent<DragAndSnap> ().topAttached = null;
			}
		}
	}

	/// <summary>
	/// Ends a drag started with InstBeginDrag and follows OnEndDrag's logic, with an editor-mode
	/// branch first.
	/// </summary>
	public void InstEndDrag()
	{
            // In editor mode with no code panel open, the block is replaced by a world object: the
            // prefab named by myCollectBlockPrefab is loaded from Resources/Prefabs, placed at the
            // world point under the block's position with z 0, added to both save lists, given an
            // enabled collider, and this block is destroyed.
            if (sceneMgr.GetComponent<SceneManagement>().editorModeActive && !sceneMgr.GetComponent<SceneManagement>().activeCodePanel)
            {
                Vector3 v3 = Camera.main.ScreenToWorldPoint(gameObject.transform.position);
                v3.z = 0;
                GameObject newBlock = Instantiate(Resources.Load("Prefabs/" + myCollectBlockPrefab), v3, Quaternion.identity) as GameObject;
                sceneMgr.GetComponent<SceneManagement>().collectBlockSaveHandler.GetComponent<CollectBlockSave>().collectBlocks.Add(newBlock);
                sceneMgr.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects.Add(newBlock);
                newBlock.GetComponent<BoxCollider>().enabled = true;
                Destroy(this.gameObject);
            }

        else
        {
		if (this.gameObject.tag != "ControlWrap") 
		{
			isDragging = false;

			// A drop on nothing deletes the block, returning one to its own palette icon only, not
			// to the icons of nested blocks, and only outside editor mode.
			if (overPanel == false && myCodedObjectTarget == null) 
			{
					if (sceneMgr.GetComponent<SceneManagement> ().editorModeActive == false) 
					{
					GameObject child_header = gameObject.GetComponent<DragAndSnap> ().myIcon;
						child_header.GetComponent<PrefabClick> ().blockCount += 1;
						child_header.GetComponent<PrefabClick> ().SetBlockCounter ();
					}
				sceneMgr.GetComponent<SceneManagement> ().CleanUp ();
				Destroy (this.gameObject);
			}
			else
			{
				// Same placement rules as OnEndDrag: MainControl blocks always get a coded object,
				// and any block with a target jumps to the target's drop marker.
				if (gameObject.GetComponent<DragAndSnap> ().originalTag == "MainControl")
				{
					if (gameObject.GetComponent<DragAndSnap> ().blockType == "repeat")
					{
						if (myCodedObjectTarget == null) 
						{
							GetComponent<CodeBlockRepeat> ().codedObject = GameObject.Find("SceneManagment").GetComponent<SceneManagement> ().activeObject;
						}

						else 
						{
							GetComponent<CodeBlockRepeat> ().codedObject = myCodedObjectTarget;
							GameObject runCode = myCodedObjectTarget.GetComponent<ProgrammableObject> ().myCodeArea;

							transform.SetParent(runCode.transform);
							BlockDraggable[] allChildren = GetComponentsInChildren<BlockDraggable> ();

							foreach (BlockDraggable child in allChildren) 
							{
								child.overThisPanel = runCode;
							}

							Transform setBlockLocation = runCode.GetComponent<CodePanelSetUp> () ? runCode.GetComponent<CodePanelSetUp> ().dropMarker.transform : runCode.GetComponent<CodePanelPrefabSetUp> ().dropMarker.transform;
							transform.position = setBlockLocation.position;    

							GetComponent<AudioSource> ().Play ();
						}
					} 

					else 
					{
						if (myCodedObjectTarget == null) 
						{
							GetComponent<CodeBlockDrag> ().codedObject = GameObject.Find("SceneManagment").GetComponent<SceneManagement> ().activeObject;
						}

						else 
						{
							GetComponent<CodeBlockDrag> ().codedObject = myCodedObjectTarget;
							GameObject runCode = myCodedObjectTarget.GetComponent<ProgrammableObject> ().myCodeArea;

							transform.SetParent(runCode.transform);
							BlockDraggable[] allChildren = GetComponentsInChildren<BlockDraggable> ();

							foreach (BlockDraggable child in allChildren) 
							{
								child.overThisPanel = runCode;
							}

							if (runCode.GetComponent<CodePanelSetUp> ()) 
							{
								Transform setBlockLocation = runCode.GetComponent<CodePanelSetUp> ().dropMarker.transform;
								transform.position = setBlockLocation.position;
							} 
							else 
							{
								Transform setBlockLocation = runCode.GetComponent<CodePanelPrefabSetUp> ().dropMarker.transform;
								transform.position = setBlockLocation.position;
							}
								
							GetComponent<AudioSource> ().Play ();
						}
					}
				} 
				else
				{
					// A non-MainControl block with a target moves to the drop marker, but unlike
					// OnEndDrag the subtree's overThisPanel values are not updated.
					if (myCodedObjectTarget)
					{
						GameObject runCode = myCodedObjectTarget.GetComponent<ProgrammableObject> ().myCodeArea;

						transform.SetParent(runCode.transform);

						if (runCode.GetComponent<CodePanelSetUp> ()) {
							Transform setBlockLocation = runCode.GetComponent<CodePanelSetUp> ().dropMarker.transform;
							transform.position = setBlockLocation.position;
						} 
						else 
						{
							Transform setBlockLocation = runCode.GetComponent<CodePanelPrefabSetUp> ().dropMarker.transform;
							transform.position = setBlockLocation.position;
						}
						gameObject.tag = GetComponent<DragAndSnap> ().originalTag;
						GetComponent<AudioSource> ().Play ();
					}
				}

				Transform[] allChildTransforms = gameObject.GetComponentsInChildren<Transform> ();

				foreach (Transform child in allChildTransforms)
				{
					// Restores tags and colliders across the subtree; when the dragged block is
					// not a MainControl, every restored child loses its controller link, whatever
					// that controller was.
					if (child.gameObject.tag != "ControlSide" && child.gameObject.tag != "MySaveBlock" && child.gameObject.tag != "ObjectIcon" && child.gameObject.tag != "ObjectIconSlot")
					{
						child.gameObject.tag = child.gameObject.GetComponent<DragAndSnap> ().originalTag;
						if (child.gameObject.GetComponent<BoxCollider2D> ())
						{
							child.gameObject.GetComponent<BoxCollider2D> ().enabled = true;
						}
						if (gameObject.GetComponent<DragAndSnap> ().originalTag != "MainControl")
						{
							child.GetComponent<DragAndSnap> ().myController = null;
						}
					}
				}

				Vector3 keepZIndex = gameObject.transform.position;
				// As in OnEndDrag, the block ends at z -5.
				Vector3 transformStart = new Vector3 (keepZIndex.x, gameObject.transform.position.y, -5);
				transform.position = transformStart;
			}

			// Tutorial reporting here is inside the ControlWrap check, so a ControlWrap block
			// never reports its drop.
			if (sceneMgr.GetComponent<SceneManagement> ().tutorialRunning) 
			{			
				print ("on drop tag " + this.gameObject.tag);
				// MainControl drops are reported immediately; other blocks go through the delayed
				// CheckDrop.
				if (this.gameObject.tag == "MainControl") 
				{		
					if(sceneMgr.GetComponent<SceneManagement> ().curentTutorial.name.Contains("IfTutorial"))
					{
						string tempText = GetComponent<DragAndSnap> ().blockType;
						sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<IfTutorial>().previousBlock = this.gameObject;
						sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<IfTutorial>().ResponseReceiver (tempText + "dropped");
					}
					else
					{
						string tempText = GetComponent<DragAndSnap> ().blockType;
						sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<TutorialSegment>().previousBlock = this.gameObject;
						sceneMgr.GetComponent<SceneManagement> ().curentTutorial.GetComponent<TutorialSegment>().ResponseReceiver (tempText + "dropped");
					}
				}
				else
				{	
					StartCoroutine ("CheckDrop");
				}
			}
		}
    }
	}
}
