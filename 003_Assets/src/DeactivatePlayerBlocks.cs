/*
 * When anything enters its 2D trigger, finds the code panel named after targetObject. It
 * deactivates every MainControl-tagged block that has a descendant whose name contains
 * "ChangeSize", together with that descendant.
 */
using UnityEngine;

public class DeactivatePlayerBlocks : MonoBehaviour {

    public GameObject targetObject;
    public GameObject codePanelToUse;

	// Use this for initialization
	void Start () {
        // The inspector value is overwritten by a name lookup at Start, so the panel must already
        // exist then.
        codePanelToUse = GameObject.Find(targetObject.name + "CodePanel");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void DeactivateBlocks() {
        Transform[] allCodeBlocks = codePanelToUse.GetComponentsInChildren<Transform>();
        foreach (Transform codeBlock in allCodeBlocks) {
            if (codeBlock.tag == "MainControl") {
                // GetComponentsInChildren also returns codeBlock itself, so a block whose own name
                // contains ChangeSize matches too.
                Transform[] theCodeBlockChildren = codeBlock.GetComponentsInChildren<Transform>();
                foreach (Transform child in theCodeBlockChildren) {
                    if (child.name.Contains("ChangeSize")) {
                        child.GetComponent<CodeBlockStateChange>().Deactivate();
                        codeBlock.GetComponent<CodeBlockStateChange>().Deactivate();
                    }
                }
            }
        }

    }

    void OnTriggerEnter2D() {
        DeactivateBlocks();
    }
}
