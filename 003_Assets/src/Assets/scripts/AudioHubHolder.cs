using UnityEngine;

// The clips the "AudioHub" plays for the game's announcements.
public class AudioHubHolder : MonoBehaviour {

	public AudioClip errorBuzz;
	public AudioClip switchHasLeft;
	public AudioClip loopHasLeft;
	public AudioClip loopAllViolum;
	public AudioClip switchAllViolum;
}
