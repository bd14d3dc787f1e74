/*
 * When GameManager reports no camera, this button moves to the screenshots button's position,
 * hides that button and opens the screenshots view at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class IfNoCamea : MonoBehaviour {

	
	// Use this for initialization
	void Start () 
	{
		// GameObject.Find sees only active objects, so ScreenShotsBtn must still be active when
		// this runs.
		GameObject gManager = GameObject.Find("GameManager");
		if(gManager.GetComponent<GameManager>().noCamera)
		{
		GameObject scrBtn = GameObject.Find("ScreenShotsBtn");
		this.transform.position = scrBtn.transform.position;
		scrBtn.SetActive(false);
		GetComponent<TabletButtons>().OpenScreenShots();
		}
	}
	
}
