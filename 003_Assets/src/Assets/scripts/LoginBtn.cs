/*
 * The account button, whose sprite follows GameManager.onlineAccount. In the schools build a click
 * toggles the login box or opens the logout box. Otherwise a click toggles the order validation
 * box, and the button hides itself at start once a validation is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBtn : MonoBehaviour
{
	public GameObject loginBox;
	public GameObject logOutBox;
	public GameObject validateBox;
	public Sprite loggedOut;
	public Sprite loggedIn;
	GameObject gManager;
	public bool schoolsVersion;

	// Use this for initialization
	void Start ()
	{
		gManager = GameObject.Find ("GameManager");

		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			GetComponent<Image> ().sprite = loggedIn;
		} else {
			GetComponent<Image> ().sprite = loggedOut;
		}

		if (!schoolsVersion) {
			// GetInt gives 0 for a key never set, so a fresh install counts as not validated.
			if (PlayerPrefs.GetInt ("Validation") == 1) {
				gManager.GetComponent<GameManager>().validated = true;
				gameObject.SetActive (false);
			} else {
				gManager.GetComponent<GameManager>().validated = false;
			}
		}
	}

	public void ShowLogin ()
	{
		if (schoolsVersion) {
			if (loginBox.activeSelf) {
				loginBox.SetActive (false);
			} else if (gManager.GetComponent<GameManager> ().onlineAccount) {
				logOutBox.SetActive (true);
			} else {
				loginBox.SetActive (true);
			}
		} else {
			if (validateBox.activeSelf) {
				validateBox.SetActive (false);
			} else {
				validateBox.SetActive (true);
			}
		}
	}
}
