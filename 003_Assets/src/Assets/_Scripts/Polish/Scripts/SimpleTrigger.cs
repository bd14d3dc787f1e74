/*
 * When a Player-tagged collider enters outside editor mode, flips triggerObject between active and
 * inactive and plays this object's sound if it is not already playing. With shouldDestroySelf, the
 * trigger deactivates itself 1.5 s after the clip ends, or at once when it has no AudioSource.
 */
using UnityEngine;
using System.Collections;

public class SimpleTrigger : MonoBehaviour {

	public GameObject triggerObject;

	public bool shouldDestroySelf;

	GameObject sceneManager;

	// Use this for initialization
	void Start () {
	
		sceneManager = GameObject.Find("SceneManagment");

	}

	IEnumerator AudioDidFinish()
	{

		float audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(audioLength+1.5f);

		if(shouldDestroySelf)
		{
			
			gameObject.SetActive(false);
			
		}

	}

	void OnTriggerEnter(Collider other)
	{

		if (sceneManager.GetComponent<SceneManagement>().editorModeActive == false && other.tag == "Player")
		{

			print ("hit trigger");

			if(triggerObject)
			{

				if(triggerObject.activeSelf)
				{
					
					triggerObject.SetActive(false);
					
				}
				else
				{

					triggerObject.SetActive(true);

				}

			}

			if(GetComponent<AudioSource>())
			{
				
				// While the clip plays, a new entry only toggles triggerObject, without restarting
				// the sound or the deactivation countdown.
				if(!GetComponent<AudioSource>().isPlaying)
				{

					GetComponent<AudioSource>().Play();

					StartCoroutine(AudioDidFinish());

				}

			}
			else if(shouldDestroySelf)
			{

				gameObject.SetActive(false);

			}

		}

	}

}
