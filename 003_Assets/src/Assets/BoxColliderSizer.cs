/*
 * Changes collider depth with the mode: play mode sets the BoxCollider's z size to 3 and editor
 * mode flattens it to 0, leaving x and y as they are.
 */
using UnityEngine;

public class BoxColliderSizer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		TriggerEditorMode.enterEditorMode += EnterEditorMode;
		TriggerEditorMode.enterPlayMode += EnterPlayMode;
	}


	void OnDisable(){
		TriggerEditorMode.enterEditorMode -= EnterEditorMode;
		TriggerEditorMode.enterPlayMode -= EnterPlayMode;
	}
	
	public void EnterPlayMode(){
       	GetComponent<BoxCollider>().size = new Vector3 (GetComponent<BoxCollider>().size.x , GetComponent<BoxCollider>().size.y , 3f);
	}

	public void EnterEditorMode(){
       	GetComponent<BoxCollider>().size = new Vector3 (GetComponent<BoxCollider>().size.x , GetComponent<BoxCollider>().size.y , 0);
	}
}
