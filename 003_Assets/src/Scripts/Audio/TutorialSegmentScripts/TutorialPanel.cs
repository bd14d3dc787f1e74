using UnityEngine;
using UnityEngine.UI;

// The station tutorial's panel: turned to the segment the player entered, showing that segment's message.
public class TutorialPanel : MonoBehaviour {

	public bool complete;
	public bool hideTextOnGazeAway;
	public int segmentNumber;
	public string message;
	public Text messageText;

	public void LookAt (Vector3 position, Quaternion rotation)
	{
		transform.position = position;
		transform.rotation = rotation;
	}

	void Update ()
	{
		if (messageText) {
			messageText.text = message;
		}
	}
}
