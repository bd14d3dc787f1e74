using UnityEngine;
using UnityEngine.UI;

// An action block's values: the coroutine it runs (action), its value from the dropdown (signed for the
// move blocks) and its sign ("pos" or "neg"), which its sign button flips.
public class ChangeXBlock : MonoBehaviour
{
	public float value;
	public string action;
	public string aString;
	public string sign = "pos";
	public Text signText;

	// The dropdown's onValueChanged: a number caption is the value, else the caption's option index (On/Off, Hide/Show).
	public void DropDownUpdate (Dropdown target)
	{
		SetValue (target.captionText.text, target);
		GameObject manager = GameObject.Find ("SceneManagment");
		if (manager.GetComponent<SceneManagement> ().tutorialRunning) {
			GameObject tutorial = manager.GetComponent<SceneManagement> ().curentTutorial;
			if (tutorial.name.Contains ("IfTutorial")) {
				tutorial.GetComponent<IfTutorial> ().DropDownUpdate (target.captionText.text);
			} else {
				tutorial.GetComponent<TutorialSegment> ().DropDownUpdate (target.captionText.text);
				tutorial.GetComponent<TutorialSegment> ().dropDownBlocksUsed.Add (gameObject);
			}
		}
	}

	// The sign button's onClick.
	public void SignUpdate ()
	{
		sign = sign == "pos" ? "neg" : "pos";
		value = -value;
		ShowSign ();
		UpdateController ();
		GameObject manager = GameObject.Find ("SceneManagment");
		if (manager.GetComponent<SceneManagement> ().tutorialRunning) {
			GameObject tutorial = manager.GetComponent<SceneManagement> ().curentTutorial;
			if (tutorial.name.Contains ("IfTutorial")) {
				tutorial.GetComponent<IfTutorial> ().SignUpdate (sign);
			} else {
				tutorial.GetComponent<TutorialSegment> ().SignUpdate (sign);
			}
		}
	}

	// A saved block comes back with its sign and dropdown caption.
	public void SetValueOnLoad (string savedSign, string dropdownCaption)
	{
		if (savedSign != string.Empty) {
			sign = savedSign;
			ShowSign ();
		}
		SetValue (dropdownCaption, GetComponentInChildren<Dropdown> ());
	}

	void SetValue (string caption, Dropdown dropdown)
	{
		float number;
		if (float.TryParse (caption, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)) {
			value = sign == "pos" ? number : -number;
		} else if (dropdown) {
			value = dropdown.options.FindIndex (option => option.text == caption);
		}
		UpdateController ();
	}

	void ShowSign ()
	{
		if (signText) {
			signText.text = sign == "pos" ? "+" : "-";
		}
	}

	// A joined block's new value reaches the program of the block it is joined under.
	void UpdateController ()
	{
		DragAndSnap snap = GetComponent<DragAndSnap> ();
		if (snap && snap.myController && snap.myController != gameObject) {
			if (snap.myController.GetComponent<CodeBlockRepeat> ()) {
				snap.myController.GetComponent<CodeBlockRepeat> ().AddAllCodeBlocks ();
			} else if (snap.myController.GetComponent<CodeBlockDrag> ()) {
				snap.myController.GetComponent<CodeBlockDrag> ().AddAllCodeBlocks ();
			}
		}
	}
}
