using UnityEngine;

public class GoToWebsite : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Hands the address to the platform's handler; nothing comes back to check.
	/// </summary>
	public void GoToWeb () {
        Application.OpenURL("http://www.studio.example/");

    }
}
