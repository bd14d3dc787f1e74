/*
 * The tabs of the level select screen. Each tab has a button whose Animator takes moveIn and
 * moveOut triggers, plus a pressed flag. Pressing a tab that is not already pressed starts its
 * coroutine: the tab animates in, RestButtonsOut sends every pressed tab out and clears its flag,
 * and then the tab marks itself pressed. The main, tricky and my-games tabs also set the
 * ScrollRect content to their view and show it; the class, school and community tabs change only
 * their animation and flag. Start counts the main tab as pressed and puts GameManager into
 * play-only mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class levelSelectMenu : MonoBehaviour
{

	public GameObject mainGameBtn;
	public bool mainGameBtnPressed;
	public GameObject myGameBtn;
	public bool gameBtnPressed;
	public GameObject classBtn;
	public bool classBtnPressed;
	public GameObject schoolBtn;
	public bool schoolBtnPressed;
	public GameObject communityBtn;
	public bool communityBtnPressed;
	public GameObject trickyBtn;
	public bool trickyBtnPressed;

	public GameObject ScrollView;
	public RectTransform MainGamesView;
	public RectTransform TrickyGamesView;
	public RectTransform MyGamesView;

	public GameObject gManager;

	// Use this for initialization
	void Start ()
	{
		mainGameBtnPressed = true;
		gManager = GameObject.Find("GameManager");
        gManager.GetComponent<GameManager>().playOnly = true;
    }

	public void MainGameBtnPressed ()
	{
		// Pressing the tab that is already chosen does nothing, so its moveIn trigger never fires
		// twice.
		if (!mainGameBtnPressed) {
			StartCoroutine (MainGameBtnGo ());
		}
	}

	public void GameBtnPressed ()
	{
        if (!gameBtnPressed)
        {
            // The my-games tab lists levels from the published levels folder.
            gManager.GetComponent<GameManager>().saveFolder = "PublishedLevels";
            StartCoroutine (GameBtnGo ());
        }
		
	}

	public void TrickyBtnPressed ()
	{
		if (!trickyBtnPressed) {
			StartCoroutine (TrickyBtnGo ());
		}
	}

	public void ClassBtnPressed ()
	{
		if (!classBtnPressed) {
			StartCoroutine (ClassBtnGo ());
		}
	}

	public void SchoolBtnPressed ()
	{
		if (!schoolBtnPressed) {
			StartCoroutine (SchoolBtnGo ());
		}
	}

	public void CommunityBtnPressed ()
	{
		if (!communityBtnPressed) {
			StartCoroutine (CommunityBtnGo ());
		}
	}

	IEnumerator MainGameBtnGo ()
	{
		mainGameBtn.GetComponent<Animator> ().SetTrigger ("moveIn");

		// RestButtonsOut clears every flag, so this tab's flag is set only after it returns;
		// setting it first would have the tab sent straight back out.
		yield return StartCoroutine (RestButtonsOut ());

		mainGameBtnPressed = true;
		// The view is set as the ScrollRect content first, then switched on; RestButtonsOut has
		// already hidden the others.
		ScrollView.GetComponent<ScrollRect> ().content = MainGamesView;
		MainGamesView.gameObject.SetActive (true);

		yield return null;
	}

	IEnumerator TrickyBtnGo ()
	{
		trickyBtn.GetComponent<Animator> ().SetTrigger ("moveIn");

		yield return StartCoroutine (RestButtonsOut ());

		trickyBtnPressed = true;
		ScrollView.GetComponent<ScrollRect> ().content = TrickyGamesView;
		TrickyGamesView.gameObject.SetActive (true);

		yield return null;
	}

	IEnumerator GameBtnGo ()
	{
		myGameBtn.GetComponent<Animator> ().SetTrigger ("moveIn");

		yield return StartCoroutine (RestButtonsOut ());

		gameBtnPressed = true;
		ScrollView.GetComponent<ScrollRect> ().content = MyGamesView;
		MyGamesView.gameObject.SetActive (true);

		yield return null;
	}

	IEnumerator ClassBtnGo ()
	{
		classBtn.GetComponent<Animator> ().SetTrigger ("moveIn");

		yield return StartCoroutine (RestButtonsOut ());

		classBtnPressed = true;

		yield return null;
	}

	IEnumerator SchoolBtnGo ()
	{
		schoolBtn.GetComponent<Animator> ().SetTrigger ("moveIn");

		yield return StartCoroutine (RestButtonsOut ());

		schoolBtnPressed = true;

		yield return null;
	}

	IEnumerator CommunityBtnGo ()
	{
		communityBtn.GetComponent<Animator> ().SetTrigger ("moveIn");

		yield return StartCoroutine (RestButtonsOut ());

		communityBtnPressed = true;

		yield return null;
	}

	/// <summary>
	/// Each tab still pressed gets moveOut, has its flag cleared and its view hidden; every flag is
	/// false when this finishes.
	/// </summary>
	public IEnumerator RestButtonsOut ()
	{
		if (gameBtnPressed) {
			myGameBtn.GetComponent<Animator> ().SetTrigger ("moveOut");
			gameBtnPressed = false;
			MyGamesView.gameObject.SetActive (false);

		}

		if (mainGameBtnPressed) {
			mainGameBtn.GetComponent<Animator> ().SetTrigger ("moveOut");
			mainGameBtnPressed = false;
			MainGamesView.gameObject.SetActive (false);

		}

		if (trickyBtnPressed) {
			trickyBtn.GetComponent<Animator> ().SetTrigger ("moveOut");
			trickyBtnPressed = false;
			TrickyGamesView.gameObject.SetActive (false);

		}

		if (classBtnPressed) {
			classBtn.GetComponent<Animator> ().SetTrigger ("moveOut");
			classBtnPressed = false;

		}

		if (schoolBtnPressed) {
			schoolBtn.GetComponent<Animator> ().SetTrigger ("moveOut");
			schoolBtnPressed = false;
		}

		if (communityBtnPressed) {
			communityBtn.GetComponent<Animator> ().SetTrigger ("moveOut");
			communityBtnPressed = false;
		}

		yield return null;
	}


}
