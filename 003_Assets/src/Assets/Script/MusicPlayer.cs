/*
 * Plays songToPlay on this object's AudioSource and, while repeat is on, restarts it each time its
 * length has elapsed.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour 
{
	public AudioClip songToPlay;
	public bool repeatOn;
	/// <summary>
	/// True from a successful play until a stop; CheckRepeat replays only while it is set.
	/// </summary>
	bool notStop;

	// Use this for initialization
	void Start () 
	{
		repeatOn = true;
	}

	public void SetRepeat()
	{
		if(repeatOn)
		{
			repeatOn = false;
		}
		else
		{
			repeatOn = true;
		}

	}
	
	void CheckRepeat()
	{
		if(repeatOn && notStop)
		{
			PlayMusic();

		}
	}

	public void StopPlaying()
	{
		if(GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Stop();
			notStop = false;
		}
	}

	public void PlayMusic()
	{
		// Cancelling first means starting a new song never leaves two timers pending. For example,
		// a 180 s clip schedules CheckRepeat 180 s later, which replays the clip and reschedules
		// itself.
		CancelInvoke("CheckRepeat");

		if(GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Stop();
			notStop = false;
		}

		if (songToPlay)
		{
			float songLength = songToPlay.length;
			GetComponent<AudioSource>().clip = songToPlay;

			GetComponent<AudioSource>().Play();
			notStop = true;
		
			Invoke("CheckRepeat", songLength);
		

		}
	}
}
