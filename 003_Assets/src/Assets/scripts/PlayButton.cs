using UnityEngine;

/// <summary>
/// Switches between the main panel and the levels panel, and resets the level click state when
/// going back to the main panel.
/// </summary>
public class PlayButton : MonoBehaviour
{
    public GameObject mainPanel;
    public GameObject levelsPanel;
	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void PlayClick()
    {
        levelsPanel.SetActive(true);
        print("set active");
        mainPanel.SetActive(false);
    }

    public void ToMainClick()
    {
        levelsPanel.GetComponent<LevelSingleClick>().levelClicked = false;
        mainPanel.SetActive(true);
        print("set inactive");
        levelsPanel.SetActive(false);
    }
}
