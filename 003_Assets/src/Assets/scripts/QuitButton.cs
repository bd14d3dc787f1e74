using UnityEngine;

public class QuitButton : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void QuitApp()
    {
        // Has no effect when running in the Unity editor.
        Application.Quit();
    }
}
