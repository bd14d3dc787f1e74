using UnityEngine;

/// <summary>
/// Carries a scriptName and has no behaviour of its own.
/// </summary>
public class SwitchObject : MonoBehaviour {

	public string scriptName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
