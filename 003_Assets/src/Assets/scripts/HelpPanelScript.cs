using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves a help panel between a hidden anchor and a shared on-screen anchor. Start waits one second
/// before finding the anchors, scene manager and code area by name, then parks the panel under the
/// scene manager at the off position. OnCall brings the on anchor to the front, closes any panel
/// already docked there so only one shows, docks this one and disables camera zoom. OnClose
/// reverses that.
/// </summary>
public class HelpPanelScript : MonoBehaviour {
	public Transform offPosition;
	public Transform onPosition;
	public Transform sceneManager;
	public Transform codeArea;

	// Use this for initialization
	void Start () {
		// OnCall and OnClose use the fields set in SetPositions, so they depend on this delay
		// having passed.
		Invoke ("SetPositions", 1f);

	}

	void SetPositions(){
		offPosition = GameObject.Find ("HelpPanelOffPos").transform;
		onPosition = GameObject.Find ("HelpPanelOnPos").transform;
		sceneManager = GameObject.Find ("SceneManagment").transform;
		codeArea = GameObject.Find ("CodeArea").transform;
		transform.SetParent (sceneManager);
		transform.position = offPosition.position;
	}

	void Update () {
	}

	public void OnCall(){
		HelpPanelToFront ();

		if (onPosition.childCount > 0) {
			onPosition.GetChild (0).gameObject.GetComponent<HelpPanelScript> ().OnClose ();
		}
		transform.SetParent (onPosition);
		transform.position = onPosition.position;
		GameObject.Find ("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D> ().GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom> ().AllowZoom = false;
	}

	public void HelpPanelToFront(){
		// Detaching and reattaching makes the anchor the last child of the code area, so it draws
		// above its siblings.
		onPosition.SetParent (null);
		onPosition.SetParent (codeArea);
		onPosition.localPosition = new Vector3(0f,45f,0f);
	}

	public void OnClose(){
		GameObject.Find ("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D> ().GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom> ().AllowZoom = true;
		transform.SetParent (sceneManager);
		transform.position = offPosition.position;
	}
}
