/*
 * A login dialog that either signs a user into an online account or, when iAmValidate is set,
 * checks an order number to unlock the game. Update handles the keyboard: Tab moves focus between
 * fields and Enter submits through BeginLogin, which starts Login or Validate as a coroutine. Both
 * post a form, report the result through ShowInfo, and on success write into the GameManager found
 * in Start. Login then reloads the player's levels, purse and songs before closing. The Loop mesh
 * is hidden while the dialog is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class LoginBox : MonoBehaviour
{
	public GameObject	userField;
	public GameObject	passField;
	public GameObject	loginBtn;
	public GameObject populateLevelListObject;
	public GameObject logInfo;
	public GameObject logInfoText;
	public GameObject loginColor;
	public GameObject loginFailColor;
	public GameObject Loop;
	public bool iAmValidate;
	GameObject gManager;
	string username;
	string password;

	string schoolDB;
	private string createStudentURL = "https://school.example/api/login";
	private string validateURL = "http://licence.example/api/validate";

	/// <summary>
	/// Shape of the login reply read with JsonUtility; any field missing from the reply stays null.
	/// </summary>
	public class parseJSON
	{
		public string status;
		public string authToken;
		public string loginID;

	}

	// Use this for initialization
	void Start ()
	{
		gManager = GameObject.Find ("GameManager");
		schoolDB = gManager.GetComponent<GameManager>().schoolID;
	}

	void OnDisable ()
	{
		Loop.GetComponent<MeshRenderer> ().enabled = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Tab)) {
			if (!iAmValidate) {
				// Tab from the user field goes to the password field; from anywhere else it
				// returns to the user field.
				if (userField.GetComponent<InputField> ().isFocused) {
					passField.GetComponent<InputField> ().ActivateInputField ();
					passField.GetComponent<InputField> ().Select ();
				}

				else {
					userField.GetComponent<InputField> ().ActivateInputField ();
					userField.GetComponent<InputField> ().Select ();
				}
			}

		}

		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
			if (!iAmValidate) {
				BeginLogin ();
			}
		}
	}

	void SetField ()
	{
		userField.GetComponent<InputField> ().ActivateInputField ();
		userField.GetComponent<InputField> ().Select ();
	}

	void OnEnable ()
	{
		Loop.GetComponent<MeshRenderer> ().enabled = false;


		logInfo.SetActive (false);
		if (!iAmValidate) {
			userField.GetComponent<InputField> ().text = string.Empty;
			passField.GetComponent<InputField> ().text = string.Empty;
		} else {
			userField.GetComponent<InputField> ().text = string.Empty;
		}

		// SetField runs 0.2 seconds after enabling and gives the user field focus.
		Invoke ("SetField", 0.2f);
	}

	public void Exit ()
	{
		gameObject.SetActive (false);
	}

	public void BeginLogin ()
	{
		if (iAmValidate) {
			StartCoroutine (Validate (userField.GetComponent<InputField> ().text));
		} else {
			username = userField.GetComponent<InputField> ().text;
			password = passField.GetComponent<InputField> ().text;
			StartCoroutine (Login ());
		}
	}

	IEnumerator Login ()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("username", username);
		form.AddField ("password", password);
		WWW www = new WWW (createStudentURL, form);
		yield return www;
		// A network error yields an empty reply whose status is null, so it fails the same way as
		// a reply whose status is not "success".
		parseJSON reply = string.IsNullOrEmpty (www.error) ? JsonUtility.FromJson<parseJSON> (www.text) : new parseJSON ();
		bool success = reply.status == "success";
		ShowInfo (success, success ? "Logged in as " + username : "Login failed");
		if (success) {
			GameManager gm = gManager.GetComponent<GameManager> ();
			gm.onlineAccount = true;
			gm.playerAuthToken = reply.authToken;
			gm.username = username;
			gm.loginID = reply.loginID;
			loginBtn.GetComponent<Image> ().sprite = loginBtn.GetComponent<LoginBtn> ().loggedIn;
			// The three loads run one after another, each waiting for the previous one, and the
			// box closes only after all three finish.
			yield return StartCoroutine (gm.LoadCompletedLevels ());
			yield return StartCoroutine (gm.LoadViolumPurse ());
			yield return StartCoroutine (gm.LoadSongList ());
			Exit ();
		}
	}

	IEnumerator Validate (string orderID)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("order_id", orderID);
		WWW www = new WWW (validateURL, form);
		yield return www;
		// Valid only when the request had no error and the reply carries back the same order
		// number that was sent.
		bool valid = string.IsNullOrEmpty (www.error) && JsonUtility.FromJson<MyJSONLicence> (www.text).order_id == orderID;
		ShowInfo (valid, valid ? "Thank you, the game is unlocked" : "That order number could not be validated");
		if (valid) {
			// The unlock is kept in PlayerPrefs so LoginBtn.Start can restore it and hide the
			// button on a later launch.
			PlayerPrefs.SetInt ("Validation", 1);
			gManager.GetComponent<GameManager> ().validated = true;
			loginBtn.SetActive (false);
		}
	}

	void ShowInfo (bool success, string message)
	{
		logInfo.SetActive (true);
		loginColor.SetActive (success);
		loginFailColor.SetActive (!success);
		logInfoText.GetComponent<Text> ().text = message;
	}

	/// <summary>
	/// Walks a JSONObject tree depth first, logging each object key and each leaf value, and
	/// recursing into objects and arrays.
	/// </summary>
	private void accessData (JSONObject obj)
	{
		switch (obj.type) {
		case JSONObject.Type.OBJECT:
			for (int i = 0; i < obj.list.Count; i++) {
				string key = (string)obj.keys [i];
				JSONObject j = (JSONObject)obj.list [i];
				Debug.Log (key);
				accessData (j);
			}
			break;
		case JSONObject.Type.ARRAY:
			foreach (JSONObject j in obj.list) {
				accessData (j);
			}
			break;
		case JSONObject.Type.STRING:
			Debug.Log (obj.str);
			break;
		case JSONObject.Type.NUMBER:
			Debug.Log (obj.n);
			break;
		case JSONObject.Type.BOOL:
			Debug.Log (obj.b);
			break;
		case JSONObject.Type.NULL:
			Debug.Log ("NULL");
			break;

		}
	}
}
