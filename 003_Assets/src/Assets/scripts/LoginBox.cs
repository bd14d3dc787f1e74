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
	private string createStudentURL = "school.example/api/login";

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

		Invoke ("SetField", 0.2f);
	}

	public void Exit ()
	{
	}

	public void BeginLogin ()
	{
	}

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
