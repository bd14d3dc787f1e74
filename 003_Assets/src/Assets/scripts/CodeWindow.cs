using UnityEngine;

public class CodeWindow : MonoBehaviour {

	// The position of your scroll area.
	public Vector2 scrollPosition = new Vector2 (100, 100);
	
	// Your block of text to show inside the scrollable area.
	public string longString = "This is a long-ish string";

	// Our window
	public Rect windowRect = new Rect(20, 20, 120, 50);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		// The returned rect is stored so the window keeps its position between frames.
		windowRect = GUI.Window(0, windowRect, DoMyWindow, "My Window");
	}
	
	void DoMyWindow(int windowID) {
		// Button coordinates are relative to the window.
		if (GUI.Button(new Rect(10, 20, 100, 20), "Hello World"))
			print("Got a click");
	}
}
