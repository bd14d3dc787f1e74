/*
 * Logs out of the online account by clearing GameManager's account fields and giving the user
 * button its logged-out sprite. It then reloads completed levels, purse and song list one after
 * another, as LoginBox does after a login, and closes the logout box once all three finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class logoutScript : MonoBehaviour
{
	public GameObject logoutBox;
	public GameObject userBtn;
	GameObject gManager;

	// Use this for initialization
	void Start ()
	{
		gManager = GameObject.Find ("GameManager");
	}

	IEnumerator LogOutAll ()
	{
        yield return StartCoroutine(gManager.GetComponent<GameManager>().LoadCompletedLevels());
        yield return StartCoroutine(gManager.GetComponent<GameManager>().LoadViolumPurse());
        yield return StartCoroutine(gManager.GetComponent<GameManager>().LoadSongList());

        logoutBox.SetActive(false);
    }

	public void DoLogOut ()
	{
		gManager.GetComponent<GameManager> ().onlineAccount = false;
		gManager.GetComponent<GameManager> ().playerAuthToken = string.Empty;
		gManager.GetComponent<GameManager> ().username = string.Empty;
		gManager.GetComponent<GameManager> ().loginID = string.Empty;
		userBtn.GetComponent<Image> ().sprite = userBtn.GetComponent<LoginBtn> ().loggedOut;
		StartCoroutine (LogOutAll ());
	}
}
