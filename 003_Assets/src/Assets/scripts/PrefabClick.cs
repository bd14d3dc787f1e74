/*
 * A palette icon that spawns copies of codeBlockPrefab. Pressing it creates a block under the
 * active code panel and starts dragging it. Dragging moves the block to the pointer, and releasing
 * ends the drag and uses up one of the remaining blocks shown on myCounter. Spawning is refused
 * when a required block type is set that differs from this icon's, when help mode is on, or when
 * the count has fallen to the reserve. In help mode, a click opens this icon's help panel instead.
 * Editor mode allows unlimited spawns and leaves the count unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine;

public class PrefabClick : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler,  IPointerDownHandler, IPointerUpHandler {

	public int blockCount;
	public GameObject codeBlockPrefab;
	public GameObject myCounter;
	GameObject myCurrentObject;
	GameObject codePanel;
	public int reserve;
	public GameObject myHelpPanel;
	GameObject sceneMgr;
	Texture2D cursorTexture;

	bool iDragged;
	string blockType;

	void Start () {
		sceneMgr = GameObject.Find("SceneManagment");
		GameObject gmngr = GameObject.Find("GameManager");
		cursorTexture = gmngr.GetComponent<GameManager>().cursorTexture;
		// The help panel is looked up by name: an icon named "XIcon" finds "AXHelp".
		string objectName = "A" + gameObject.name.Replace("Icon","Help");
		myHelpPanel = GameObject.Find(objectName);
		blockType = codeBlockPrefab.GetComponent<DragAndSnap>().blockType;
		// The counter text is first filled in after a one-second delay.
		Invoke("SetBlockCounter",1f);
	}

	public void OnPointerDown(PointerEventData eventData){
		bool validBlock = true;
		// An empty requiredBlock allows any block. Otherwise only a matching blockType passes, and
		// anything else plays the error buzz from AudioHub.
		if (sceneMgr.GetComponent<SceneManagement>().requiredBlock != string.Empty){
			validBlock = false;
			if (sceneMgr.GetComponent<SceneManagement>().requiredBlock == blockType){
				validBlock = true;
			}
		}
		if (validBlock){
			if (!sceneMgr.GetComponent<SceneManagement>().helpModeActive){
				// Example: with blockCount 2 and reserve 0, two blocks can be spawned; once
				// blockCount reaches 0, 0 > 0 is false and the press is refused.
				if (blockCount > reserve || sceneMgr.GetComponent<SceneManagement>().editorModeActive){
					// Only one spawned block per icon can be in flight at a time.
					if (myCurrentObject == null) {
						if (!sceneMgr.GetComponent<SceneManagement>().editorModeActive){
							// The block is parented to the active object's "<name>CodePanel" when
							// a code panel is active, and to "BlockHolder" otherwise.
							if (sceneMgr.GetComponent<SceneManagement>().activeCodePanel){
								string codePanelName = sceneMgr.GetComponent<SceneManagement>().activeObject.name + "CodePanel";
								codePanel = GameObject.Find(codePanelName);
							}else{
								codePanel = GameObject.Find("BlockHolder");

							}
						}else{
							if (sceneMgr.GetComponent<SceneManagement>().activeCodePanel){
								string codePanelName = sceneMgr.GetComponent<SceneManagement>().activeObject.name + "CodePanel";
								codePanel = GameObject.Find(codePanelName);
							}else{
								codePanel = GameObject.Find("BlockHolder");

							}
						}
						myCurrentObject = (GameObject)Instantiate(codeBlockPrefab, Input.mousePosition, Quaternion.identity);

						myCurrentObject.transform.SetParent(codePanel.transform);

						// In editor mode, blocks that have a footer hide their SideBar and footer
						// images and every Text child.
						if (sceneMgr.GetComponent<SceneManagement>().editorModeActive && myCurrentObject.GetComponent<DragAndSnap>().hasFooter){
							foreach (Transform child in myCurrentObject.transform){
								if (child.gameObject.GetComponent<Image>()){
									if (child.gameObject.name.Contains("SideBar") || child.gameObject.name.Contains("footer")){

										child.gameObject.GetComponent<Image>().enabled = false;
									}
								}
								if (child.gameObject.GetComponent<Text>()){
									child.gameObject.GetComponent<Text>().enabled = false;
								}
							}
						}
						// The scale is reset after the block is reparented into the panel.
						myCurrentObject.transform.localScale = new Vector3(1,1,1);
									 
						myCurrentObject.GetComponent<BlockDraggable>().InstBeginDrag();

						myCurrentObject.GetComponent<DragAndSnap>().canClick = true;

					}
				}else{
					// On a refused press, the icon's own sound plays only when a reserve exists,
					// and it is not restarted while it is still playing.
					if (reserve > 0){
						if (!GetComponent<AudioSource>().isPlaying){
							GetComponent<AudioSource>().Play();
						}
					}
				}
			}
		}else{
			print("play audio");
			GameObject audioHub = GameObject.Find("AudioHub");
			audioHub.GetComponent<AudioSource>().clip = audioHub.GetComponent<AudioHubHolder>().errorBuzz;
			audioHub.GetComponent<AudioSource>().Play();
		}
	}

	public void OnPointerUp(PointerEventData eventData){
		// Both OnPointerUp and OnEndDrag finish the spawned block. Clearing myCurrentObject makes
		// whichever runs second do nothing, so each drop lowers the count only once.
		if(myCurrentObject != null){
			myCurrentObject.GetComponent<BlockDraggable>().InstEndDrag();
			myCurrentObject.transform.localScale = new Vector3(1,1,1);
			myCurrentObject = null;
			if (!sceneMgr.GetComponent<SceneManagement>().editorModeActive){
				blockCount = blockCount - 1;
				SetBlockCounter();
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData){
		if (sceneMgr.GetComponent<SceneManagement>().helpModeActive){
			Cursor.SetCursor(cursorTexture,Vector2.zero,CursorMode.Auto);
			myHelpPanel.GetComponent<HelpPanelScript>().OnCall();
			sceneMgr.GetComponent<SceneManagement>().helpModeActive = false;
		}
	}

	public void OnBeginDrag(PointerEventData eventData){
		iDragged = true;
	}

	public void OnDrag(PointerEventData eventData){
		if (myCurrentObject){
			// The position is in screen coordinates, matching the spawn at Input.mousePosition.
			myCurrentObject.transform.position = Input.mousePosition;
		}
	}

	public void OnEndDrag(PointerEventData eventData){
		if(myCurrentObject != null){
			myCurrentObject.GetComponent<BlockDraggable>().InstEndDrag();
			myCurrentObject.transform.localScale = new Vector3(1,1,1);
			myCurrentObject = null;
			if (!sceneMgr.GetComponent<SceneManagement>().editorModeActive){
				blockCount = blockCount - 1;
				SetBlockCounter();
			}
		}
	}

	public void SetBlockCounter(){
		myCounter.gameObject.GetComponent<Text>().text = blockCount.ToString();
	}


}
