/*
 * Edits a code block's number by clicking its label. The label shares one InputField taken from
 * MainCamCode, and inputActive tracks whether that field is open. The first click opens the field,
 * and the next click writes the value back and rebuilds the parent control block's actions. Click
 * checking on the camera is paused while the mouse is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTap : MonoBehaviour {

	public GameObject input;
	GameObject mainCam;

	void Awake ()
	{
		
	}

	// Use this for initialization
	void Start () {
		mainCam = GameObject.Find ("Main Camera");
		input = mainCam.GetComponent<MainCamCode> ().input;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnMouseDown()
	{
		mainCam.GetComponent<MainCamCode> ().canCheckClick = false;
		ToggleFieldShow ();

	}

	void OnMouseUp()
	{
		mainCam.GetComponent<MainCamCode> ().canCheckClick = true;
	}

	public void ToggleFieldShow()
	{
		if (mainCam.GetComponent<MainCamCode> ().inputActive) {
			float value;
			// Text that does not parse as a float leaves the block's value unchanged, though the
			// label still shows the text.
			bool succ = float.TryParse (input.GetComponent<InputField> ().text, out value);
			if (succ) {
				
				transform.parent.GetComponent<ChangeXBlock> ().value = value;
			}

			transform.parent.tag = "Action";

			// An empty field sets the field, the label and the value to 0.
			if (input.GetComponent<InputField> ().text == string.Empty) {
				input.GetComponent<InputField> ().text = "0";
				GetComponent<TextMesh> ().text = "0";
				transform.parent.GetComponent<ChangeXBlock> ().value = 0;
			} else {
				GetComponent<TextMesh> ().text = input.GetComponent<InputField> ().text;
			}

			mainCam.GetComponent<MainCamCode> ().inputActive = false;
			input.SetActive (false);
			// Only blocks that sit inside a control block trigger the rebuild. The control's
			// action list is cleared and refilled with one ActionBlock per child in child order,
			// and children tagged repeat are appended to repeatsList.
			if (transform.parent.parent != null) {
				GameObject controlBlock = transform.parent.gameObject.transform.parent.gameObject;
				CodeBlockCodeHolder handler = controlBlock.GetComponent<CodeBlockCodeHolder> ();

				if (handler.actions != null) {
					handler.actions.Clear ();
				}

				foreach (Transform item in controlBlock.transform) {
					print ("updated value");

					handler.actions.Add (new ActionBlock {
						action = item.GetComponent<ChangeXBlock> ().action,
						value = item.GetComponent<ChangeXBlock> ().value,

					});
						

					if (item.gameObject.tag == "repeat") {
						controlBlock.GetComponent<CodeBlockDrag> ().repeatsList.Add (item.gameObject);
					}
				}
			}

		} else {
			input.SetActive (true);
			// The field opens pre-filled with the block's current value and focused. The parent is
			// tagged ActionSelected until the field closes.
			input.GetComponent<InputField> ().text = transform.parent.GetComponent<ChangeXBlock> ().value.ToString();
			input.GetComponent<InputField> ().Select ();
			transform.parent.tag = "ActionSelected";
			mainCam.GetComponent<MainCamCode> ().inputActive = true;

		}
	}
}
