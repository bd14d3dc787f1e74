using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// This holds only a flag shared by all level boxes on one pane. LevelSector sets it to stop a
/// second level starting.
/// </summary>
public class LevelSingleClick : MonoBehaviour {
	public bool levelClicked;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
