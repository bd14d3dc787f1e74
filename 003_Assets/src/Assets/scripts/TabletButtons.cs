/*
 * Shows one tablet panel and hides up to two others. At start, a music button moves into the
 * screenshots button's place, hides that button and opens its own panel, but only when the
 * GameManager reports noCamera.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabletButtons : MonoBehaviour {

	public GameObject panelToOpen;
	public GameObject otherPanel1;
	public GameObject otherPanel2;

	private void Start()
	{
		GameObject gManager = GameObject.Find("GameManager");
		print(gameObject.name + gManager.GetComponent<GameManager>().noCamera);
		// Both conditions must hold, so every other button, or any run with a camera, leaves the
		// layout untouched.
		if(gameObject.name.Contains("MusicBtn") && gManager.GetComponent<GameManager>().noCamera)
		{
			print("in if");
			GameObject g = GameObject.Find("ScreenShotsBtn");
			transform.position = g.transform.position;
			g.SetActive(false);
			this.GetComponent<TabletButtons>().OpenScreenShots();


		}
	}


	public void OpenScreenShots()
	{
		if (otherPanel1) {
			otherPanel1.SetActive (false);
		}

		if (otherPanel2) {
			otherPanel2.SetActive (false);
		}

		// Each panel is null-checked, so a button can leave any of the three slots empty.
		if (panelToOpen) {
			panelToOpen.SetActive (true);
		}
	}
}
