using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HighlightedScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The object stays visible for three seconds after load and then hides itself.
		Invoke ("DeactivateOnLoad", 3f);
	}

	// Update is called once per frame
	void Update () {
	
	}
	//used to dectivate the option to chose that appears when highlighted.
	void DeactivateOnLoad () {
		gameObject.SetActive (false);
	}
}
