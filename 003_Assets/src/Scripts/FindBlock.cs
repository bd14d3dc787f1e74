/*
 * Backs an icon button that jumps between the code panels that use this icon's block. The first
 * click after a change searches every code panel whose coded object needs no hack and collects the
 * panels with any child whose name contains the block name. Later clicks cycle through that list,
 * switching character when the panel is not already active. If no panel is found, it plays one of
 * two clips depending on the icon's remaining block count. Editor and play mode events save and
 * restore that count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class FindBlock : MonoBehaviour {
    
    private GameObject sceneMgr;
    private string myBlock;
    public List<GameObject> allCodePanels = new List<GameObject>();
    public List<GameObject> allCodePanelsFilter = new List<GameObject>();
    public List<GameObject> foundPanels = new List<GameObject>();
    private int trackCount;
    public bool blockWasChanged = true;
    private int editorSetBlockCount;

    public AudioClip clip1;
    public AudioClip clip2;

	// Use this for initialization
	void Start () {
        sceneMgr = GameObject.Find("SceneManagment");
        // Block name is the parent icon's name without "Icon", matched by substring against panel
        // children.
        myBlock = transform.parent.name.Replace("Icon",string.Empty);
	}

    void OnEnable()
    {
        // Subscribed only while enabled, so disabled icons neither save nor restore counts.
        TriggerEditorMode.enterEditorMode += EnterEditorMode;
        TriggerEditorMode.enterPlayMode += EnterPlayMode;
    }

    void OnDisable()
    {
        TriggerEditorMode.enterEditorMode -= EnterEditorMode;
        TriggerEditorMode.enterPlayMode -= EnterPlayMode;
    }

    public void EnterPlayMode(){
        // Remembers the count set in the editor so that switching back to editor mode can undo
        // changes made during play.
        editorSetBlockCount = GetComponentInParent<PrefabClick>().blockCount;
    }

    public void EnterEditorMode(){
        GetComponentInParent<PrefabClick>().blockCount = editorSetBlockCount;
        GetComponentInChildren<Text>().text = editorSetBlockCount.ToString();
    }
   

	// Update is called once per frame
	void Update () {

	}

    public void WasClicked(){
        // A fresh search runs only while blockWasChanged is true; it stays false after a search
        // until set again.
        if (blockWasChanged == true)
        {
            BeginSearch();
        }else{
            MoveToPanel();
        }   
    }

    public void BeginSearch(){
        trackCount = 0;
        allCodePanelsFilter.Clear();
        foundPanels.Clear();

        // search code panels
        allCodePanels = sceneMgr.GetComponent<SceneManagement>().allCodePanels;

        //filter out hacked
        for (int i = 0; i < allCodePanels.Count; i++){

            GameObject o = allCodePanels[i].GetComponentInChildren<CodeBlockLoad>().myCodedObject;
            // Panels whose coded object needs a hack are left out of the search.
            if(o.GetComponent<ProgrammableObject>().needsHack == false){
                allCodePanelsFilter.Add(allCodePanels[i]);
            }
        }

        // put code panels into a list to move to
        for (int p = 0; p < allCodePanelsFilter.Count; p++){

            foreach(Transform child in allCodePanelsFilter[p].GetComponentsInChildren<Transform>())
            {
                // Each panel is added once even if several children match; the panel's own
                // Transform is checked too.
                if(child.name.Contains(myBlock) && !foundPanels.Contains(allCodePanelsFilter[p]))
                {
                    foundPanels.Add(allCodePanelsFilter[p]);
                }
            }
        }
        blockWasChanged = false;
        MoveToPanel();
    }

    private void MoveToPanel() {
        if (foundPanels.Count != 0)
        {
            // trackCount picks the panel and then wraps around: with three found panels,
            // successive clicks visit indices 0, 1, 2, 0.
            GameObject moveHere = foundPanels[trackCount];
            if (sceneMgr.GetComponent<SceneManagement>().activeCodePanel != moveHere){
                moveHere.GetComponentInChildren<CodeBlockLoad>().myCodedObject.GetComponent<ProgrammableObject>().CharacterSwitch();
            }
            trackCount++;
            if (trackCount == foundPanels.Count){
                trackCount = 0;
            }
        }
        else
        {
            // With no matching panel, clip1 plays when the icon has no blocks left, and clip2
            // plays otherwise.
            if (transform.parent.gameObject.GetComponent<PrefabClick>().blockCount == 0)
            {
                this.GetComponent<AudioSource>().clip = clip1;
                this.GetComponent<AudioSource>().Play();
            }
            else
            {
                this.GetComponent<AudioSource>().clip = clip2;
                this.GetComponent<AudioSource>().Play();
            }
        }
    }
}
