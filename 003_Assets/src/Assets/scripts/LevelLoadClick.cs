/*
 * Clicking this level label copies its text into the LoadLevelText field, which is found by name
 * once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelLoadClick : MonoBehaviour, IPointerClickHandler {
	private GameObject inputFieldText;

	void Start () {
		inputFieldText = GameObject.Find ("LoadLevelText");
	}

	void Update () {
	}

	#region Event System
	public void OnPointerClick(PointerEventData eventData) {
		//change the input field text to the levels text
		inputFieldText.GetComponent<Text>().text = GetComponent<Text>().text;
	}
	#endregion Event System
}
