/*
 * Advances a scene's tutorial when this object touches a given trigger object. The trigger is
 * found by name two seconds after start. On contact, `SceneManagement.tutorialStep` moves forward,
 * the next step object is activated, and the current one is deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectTutorialCollider : MonoBehaviour
{
	public GameObject TutorialTrigger;
	public GameObject sceneManager;
	public string tutorialTriggerName;
	
	void LateStart()
	{
		if(tutorialTriggerName!=string.Empty)
		{
			TutorialTrigger = GameObject.Find(tutorialTriggerName);
		}
	}
	void Start()
	{		
		// Waits two seconds before the lookup, so the named trigger object can exist in the scene
		// first.
		Invoke("LateStart", 2.0f);
	}

	void Update()
	{
		
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject == TutorialTrigger)
		{
			// Clearing the trigger means the step advances once per assigned trigger.
			TutorialTrigger = null;
			//Select the next tutorial and enable the next one and disable this one
			int tutorialStep = sceneManager.GetComponent<SceneManagement>().tutorialStep;
			// A negative step means the tutorial has not begun. For example, -1 activates step 0
			// and deactivates nothing.
			if(tutorialStep >= 0)
			{
				GameObject currentStep = sceneManager.GetComponent<SceneManagement>().tutorialSteps[tutorialStep];
					GameObject nextStep = sceneManager.GetComponent<SceneManagement>().tutorialSteps[tutorialStep+1];
					sceneManager.GetComponent<SceneManagement>().tutorialStep++;
					nextStep.SetActive(true);
					currentStep.SetActive(false);
			}
			else
			{
				//Start
				print ("set else active");
				GameObject nextStep = sceneManager.GetComponent<SceneManagement>().tutorialSteps[tutorialStep+1];
				sceneManager.GetComponent<SceneManagement>().tutorialStep++;
				nextStep.SetActive(true);
			}
		}
	}
}
