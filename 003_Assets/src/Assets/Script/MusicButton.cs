/*
 * Loads the track named by mySong, hands it to the scene's MusicPlayer and starts playback.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButton : MonoBehaviour 
{
	public string mySong;

	// Use this for initialization
	void Start () {
	
	}
	
	
	public void PlaySong()
	{
		GameObject mPlayer = GameObject.Find("MusicPlayer");
		// Resources.Load returns null for a missing track; PlayMusic then just stops the current
		// song.
		AudioClip newClip = Resources.Load<AudioClip>("music/"+mySong);
		mPlayer.GetComponent<MusicPlayer>().songToPlay = newClip;
		mPlayer.GetComponent<MusicPlayer>().PlayMusic();
	

	}
}
