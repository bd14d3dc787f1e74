using UnityEngine;
using TUIOsharp;
using TUIOsharp.DataProcessors;
using UnityEngine.UI;

public class TutButton : MonoBehaviour {

	public GameObject sceneManager;
	GameObject Tutorial;

	// Use this for initialization
	void Start () {

		Tutorial = sceneManager.GetComponent<SceneManagement>().Tutorial;
		GetComponentInChildren<Text>().text = "waiting";
		// Starts disabled and shows placeholder text.
		GetComponent<Button>().interactable = false;
	}
	
	// Update is called once per frame
	void Update () {
	}


	/// <summary>
	/// Moves the tutorial one step on from its current step id and starts its animation again.
	/// </summary>
	public void Next() {
		int thisStep = Tutorial.GetComponent<EasyTutorial>().GetCurrentStepId();
		Tutorial.GetComponent<EasyTutorial>().GoToStep(thisStep + 1); //go to next step
		Tutorial.GetComponent<TutorialTrigger>().TriggerAnimation(); //we need to turn on the animation
	}
}
