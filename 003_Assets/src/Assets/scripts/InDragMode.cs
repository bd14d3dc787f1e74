using UnityEngine;

/// <summary>
/// Holds no state and does nothing at start or per frame.
/// </summary>
public class InDragMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
