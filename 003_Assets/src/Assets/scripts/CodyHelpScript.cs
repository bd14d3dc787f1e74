/*
 * A click turns on help mode: if helpModeActive is false, the cursor becomes cursorTexture with
 * the set hotSpot and mode and the flag is set. Clicks while help mode is already on do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CodyHelpScript : MonoBehaviour, IPointerClickHandler {

	public Texture2D cursorTexture;
	public CursorMode cursorMode = CursorMode.Auto;
	public Vector2 hotSpot = Vector2.zero;
	private GameObject sceneMgr; 
	// Use this for initialization
	void Start () {
		sceneMgr = GameObject.Find("SceneManagment");
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (sceneMgr.GetComponent<SceneManagement>().helpModeActive == false)
		{
			print ("Obkect clicked");
			Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
			sceneMgr.GetComponent<SceneManagement>().helpModeActive = true;
		}
	}
}
