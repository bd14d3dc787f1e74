/*
 * Starts the next page of LoadLevelBoxes, first finding the panel named Content when none is
 * assigned.
 */
using UnityEngine;

public class LoadMoreLevelsBtn : MonoBehaviour {
    
    public GameObject panel;
	// Use this for initialization
	void Start () {
    }
	
    public void LoadMore()
    {
        if (!panel)
        {
            panel = GameObject.Find("Content");
        }
        StartCoroutine(panel.GetComponent<LoadLevelBoxes>().LoadMore());
    }
}
