using UnityEngine;

// Which step of the station tutorial a segment presents.
public class PresentTutorial : MonoBehaviour {

	public int tutorialSegmentNumber;
}
