/*
 * Whenever any 2D trigger contact starts, calls Reactivate on blocks in the code panel named after
 * targetObject plus CodePanel. Start looks that panel up, which overrides any inspector value.
 */
using UnityEngine;

public class ReactivatePlayerBlocks : MonoBehaviour
{


    public GameObject targetObject;
    public GameObject codePanelToUse;

    // Use this for initialization
    void Start()
    {
        codePanelToUse = GameObject.Find(targetObject.name + "CodePanel");

    }

    // Update is called once per frame
    void Update()
    {

    }

    void ReactivateBlocks()
    {
        Transform[] allBlocks = codePanelToUse.GetComponentsInChildren<Transform>();
        foreach (Transform child in allBlocks)
        {
            // Only blocks tagged Action, MainControl or TempOff are touched, and each of them must
            // carry a CodeBlockStateChange.
            if (child.tag == "Action" || child.tag == "MainControl" || child.tag == "TempOff")
            {
                child.GetComponent<CodeBlockStateChange>().Reactivate();
            }
        }
    }


    void OnTriggerEnter2D()
    {
        ReactivateBlocks();
    }


}
