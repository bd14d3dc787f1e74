/*
 * Drives a door's open and close animations and its BoxCollider from power coroutines, shows
 * editorDragger only in editor mode through the TriggerEditorMode events, and closes the door at
 * start when fixedClosed is set. With isInverted, each call starts the opposite coroutine with
 * pushed set so that one does the work, which reverses what power means for the door.
 */
using UnityEngine;
using System.Collections;

public class MetalDoor : MonoBehaviour {

	public bool fixedClosed;
	public bool isInverted;

	GameObject sceneManager;

	public GameObject editorDragger;

	private bool pushed; 

	// Use this for initialization
	void Start () {
	
		sceneManager = GameObject.Find("SceneManagment");

		if(fixedClosed)
		{
			StartCoroutine(PowerOn(1));
		}

	}

	void OnEnable()
	{

		TriggerEditorMode.enterEditorMode += EnterEditorMode;
		TriggerEditorMode.enterPlayMode += EnterPlayMode;

	}

	/// <summary>
	/// Unsubscribing stops the static events from calling into a disabled or destroyed door.
	/// </summary>
	void OnDisable()
	{
		
		TriggerEditorMode.enterEditorMode -= EnterEditorMode;
		TriggerEditorMode.enterPlayMode -= EnterPlayMode;
		
	}
	
	public void EnterPlayMode()
	{
		
		editorDragger.SetActive(false);
		
	}
	
	public void EnterEditorMode()
	{
		
		editorDragger.SetActive(true);
		
	}

	public IEnumerator PowerOff(float delay)
	{

		if (pushed == false && isInverted == true) 
		{

			pushed = true;
			StartCoroutine(PowerOn(delay));

		}
		else
		{

			if(GetComponent<BoxCollider>().enabled)
			{
			
				GetComponent<Animator>().SetTrigger("OpenDoor");
				
				// The collider stays on until the opening animation has had delay seconds, so the
				// door keeps blocking until then.
				yield return new WaitForSeconds(delay);

				GetComponent<BoxCollider>().enabled = false;
			
			}
		
			pushed = false;

		}

		yield return null;
		
	}

	public IEnumerator PowerOn(float delay)
	{

		if (pushed == false && isInverted == true) 
		{
			
			pushed = true;
			StartCoroutine(PowerOff(delay));
			
		}
		else
		{

			// When the collider is already on, nothing is animated and there is no wait.
			if(!GetComponent<BoxCollider>().enabled)
			{
			
				GetComponent<BoxCollider>().enabled = true;
				
				GetComponent<Animator>().SetTrigger("CloseDoor");
				
				yield return new WaitForSeconds(delay);
			
			}
		
			pushed = false;

		}

		yield return null;
		
	}

}
