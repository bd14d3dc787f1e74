/*
 * Plays a clip through this object's AudioSource when something enters its 2D trigger, as long as
 * requiredObject is active.
 */
using UnityEngine;
using System.Collections;

public class SpeakWhenHit : MonoBehaviour 
{
	public AudioClip whatToSay;
	public GameObject requiredObject;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	IEnumerator SpeakIt()
	{
		GetComponent<AudioSource>().clip = whatToSay;
		GetComponent<AudioSource>().Play();
		float audioLength = GetComponent<AudioSource>().clip.length; 
		yield return new WaitForSeconds(audioLength+0.5F);
	}

	void OnTriggerEnter2D () 
	{
		// The isPlaying check keeps repeated trigger entries from restarting the clip while it is
		// still playing.
		if(requiredObject.activeSelf && !GetComponent<AudioSource>().isPlaying)
		{
			StartCoroutine(SpeakIt());
		}
	}
}
