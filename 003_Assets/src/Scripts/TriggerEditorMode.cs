/*
 * Switches the level between editing and playing each time BtnClick is pressed, using inPlayMode
 * to pick the direction. In the LevelBuilder scene, PlayMode first checks that the level has a
 * player, a violum collectible and a teleporter, and it shows a notice instead of switching when
 * any of them is missing. Each switch swaps tabs, menus and buttons, updates the SceneManagement
 * flags, resets the camera targets and raises the matching static event. violumCount carries the
 * needed violum count from PlayMode to the next EditorMode, so the two calls must alternate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;

public class TriggerEditorMode : MonoBehaviour
{

    /// <summary>
    /// Static events let any subscriber react to either mode change. Each event is raised only when
    /// it has listeners, because invoking a null event throws.
    /// </summary>
    public delegate void EditorModeEventHandler();
    public static event EditorModeEventHandler enterPlayMode;
    public static event EditorModeEventHandler enterEditorMode;
    private GameObject gManager;
    public GameObject notificationPanel;
    public GameObject notificationText;
    public GameObject playerText;
    public GameObject violumText;
    public GameObject teleporterText;
    public Sprite play;
    public Sprite edit;
    public GameObject gameObjectsTab;
    public GameObject gameObjectsPanel;
    public GameObject editorObjectsTab;
    public GameObject editorObjectsPanel;
    public GameObject dragBtn;
    public GameObject tabletBtn;
    public GameObject sceneManager;
    public GameObject editorMenu;
    public GameObject testMenu;
    private bool inPlayMode;
    private List<GameObject> collectibles = new List<GameObject>();
    private List<GameObject> switches = new List<GameObject>();
    /// <summary>
    /// Saved by PlayMode and written back by EditorMode. Before the first PlayMode it is 0.
    /// </summary>
    private int violumCount;
    void Start()
    {
        Camera.main.GetComponent<ProCamera2D>().RemoveAllCameraTargets();
        GameObject proFull = GameObject.Find("PC2DPanTarget");
        gManager = GameObject.Find("GameManager");
    }

    public void BtnClick()
    {
        if (inPlayMode == true)
        {
            EditorMode();
        }
        else
        {
            PlayMode();
        }
    }

    public void EditorMode()
    {
        // The GameManager's customLevelNames may be the same list object that LoadLevelBoxes
        // shows, so this clears both.
        gManager.GetComponent<GameManager>().customLevelNames.Clear();
        sceneManager.GetComponent<SceneManagement>().violumNeeded = violumCount; // violumcount remembered from going in play mode, put back
        sceneManager.GetComponent<SceneManagement>().violumCollected = 0;  // could of used violum panel value
        foreach (GameObject p in sceneManager.GetComponent<SceneManagement>().players)
        {
            p.SetActive(true); // set back to active
            p.GetComponent<PlayerEditorMode>().EnterEditorMode();
        }
        if (editorMenu)
        {
            editorMenu.SetActive(true);
        }
        if (testMenu)
        {
            testMenu.GetComponent<GameMenuPanel>().SetUpPanel();
            testMenu.SetActive(false);
        }
        GameObject vPanel = GameObject.Find("ViolumPanel");
        dragBtn.SetActive(false);
        dragBtn.GetComponent<DragBtn>().dragModeActive = false;
        // The drag button is hidden and its drag mode switched off, and the tablet button is shown
        // again.
        tabletBtn.SetActive(true);
        vPanel.GetComponentInChildren<Text>().text = "0";
        inPlayMode = false;
        sceneManager.GetComponent<SceneManagement>().editorModeActive = true;
        GetComponent<Image>().sprite = play;
        // Every collectible is re-enabled, made draggable again and set back to full white.
        collectibles = sceneManager.GetComponent<SceneManagement>().collectBlockSaveHandler.GetComponent < CollectBlockSave>().collectBlocks;
        foreach (GameObject c in collectibles)
        {
            c.SetActive(true);
            c.GetComponent<ObjectDraggable>().enabled = true;
            c.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f); // reset to not red
        }
        switches = sceneManager.GetComponent<SceneManagement>().switchSaveHandler.GetComponent<SwitchSave>().allSwitches;
        // Each switch is set to powered, and its Power coroutine is started from this component.
        foreach (GameObject s in switches)
        {
            s.GetComponent<PowerScript>().powerState = true;
            StartCoroutine(s.GetComponent<PowerScript>().Power());
        }

        if (enterEditorMode != null)
        {
            enterEditorMode();
        }
        Camera.main.GetComponent<ProCamera2D>().RemoveAllCameraTargets();
        // On return to editing, the camera targets are removed and the vertical offset is reset to
        // 0.
        Camera.main.GetComponent<ProCamera2D>().OverallOffset.y = 0f;
        gameObjectsTab.SetActive(false);
        editorObjectsTab.SetActive(true);
        // The spawn point on the first child of every respawn is deselected.
        for (int i = 0; i < sceneManager.GetComponent<SceneManagement>().respawns.Count; i++)
        {
            sceneManager.GetComponent<SceneManagement>().respawns[i].transform.GetChild(0).gameObject.GetComponent<SpawnPoint>().selected = false;
        }
        editorObjectsPanel.GetComponent<CodePanelCode>().ShowMe();
        // An object whose code area is showing has it toggled, and it is cleared as the active
        // object.
        if (sceneManager.GetComponent<SceneManagement>().activeObject)
        {
            GameObject ao = sceneManager.GetComponent<SceneManagement>().activeObject;
            if (ao.GetComponent<ProgrammableObject>().isShowing == true)
            {
                ao.GetComponent<ProgrammableObject>().ToggleCodeArea();
                sceneManager.GetComponent<SceneManagement>().activeObject = null;
            }
        }
    }

    public void PlayMode()
    {
        gManager.GetComponent<GameManager>().customLevelNames.Clear();
        bool readyToCount = true;
        if (gManager.GetComponent<GameManager>().sceneToStart == "LevelBuilder")
        {
            // The teleporter is looked up by its instantiated clone name, so only a placed
            // teleporter counts.
            GameObject teleporter = GameObject.Find("Teleporter(Clone)");
            bool shouldShow = false;
            // All three notices are hidden first so that the panel shows only what is missing now.
            // The panel itself is only opened here, never closed.
            teleporterText.SetActive(false);
            playerText.SetActive(false);
            violumText.SetActive(false);
            // Example: a level with players but no violum and no teleporter shows violumText and
            // teleporterText and stays in editor mode.
            if (sceneManager.GetComponent<SceneManagement>().players.Count == 0)
            {
                playerText.SetActive(true);
                print("need player");
                readyToCount = false;
                shouldShow = true;
            }
            if (sceneManager.GetComponent<SceneManagement>().collectViolumSaveHandler.GetComponent<ViolumSave>().collectViolum.Count == 0)
            {
                violumText.SetActive(true);
                print("need violum");
                readyToCount = false;
                shouldShow = true;
            } 
            
            if (!teleporter)
            {
                teleporterText.SetActive(true);
                print("need tele");
                readyToCount = false;
                shouldShow = true;
            }
            if (shouldShow)
            {
                notificationPanel.SetActive(true);
            }

        }

        // When a check fails, nothing below runs and inPlayMode stays false. Outside LevelBuilder
        // no checks run, so readyToCount stays true.
        if (readyToCount)
        {

        

        // store the violum needed
        violumCount = sceneManager.GetComponent<SceneManagement>().violumNeeded; // put back when play mode activated

        if (gManager.GetComponent<GameManager>().sceneToStart == "LevelBuilder")
        {
            // Only LevelBuilder swaps the drag, tablet and menu objects, and the editor menu is
            // set up before it is hidden.
            dragBtn.SetActive(true);
            tabletBtn.SetActive(false);

            if (editorMenu)
            {
                editorMenu.GetComponent<GameMenuPanel>().SetUpPanel();
                editorMenu.SetActive(false);
            }
            if (testMenu)
            {
                testMenu.SetActive(true);
            }

        }
        else
        {
            print(" in published game");
        }

        inPlayMode = true;
        sceneManager.GetComponent<SceneManagement>().editorModeActive = false;
        GetComponent<Image>().sprite = edit;

        if (enterPlayMode != null)
        {
            enterPlayMode();
        }
        // The first player in the list becomes the active one, so the list needs at least one
        // entry. In LevelBuilder that was checked above.
        sceneManager.GetComponent<SceneManagement>().activePlayer = sceneManager.GetComponent<SceneManagement>().players[0];
        Camera.main.GetComponent<ProCamera2D>().RemoveAllCameraTargets();
        gameObjectsTab.SetActive(true);
        editorObjectsTab.SetActive(false);
        sceneManager.GetComponent<SceneManagement>().SetActiveRespawn();
        gameObjectsPanel.GetComponent<CodePanelCode>().ShowMe();

        if (sceneManager.GetComponent<SceneManagement>().activeObject)
        {
            GameObject ao = sceneManager.GetComponent<SceneManagement>().activeObject;
            if (ao.GetComponent<ProgrammableObject>().isShowing == true)
            {
                ao.GetComponent<ProgrammableObject>().ToggleCodeArea();
                sceneManager.GetComponent<SceneManagement>().activeObject = null;
            }
        }
    }
        }
}
