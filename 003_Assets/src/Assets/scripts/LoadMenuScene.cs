/*
 * Loads the scene named in loadLevel when a menu button is clicked, using the GameManager found in
 * Start. The play, make and tablet buttons first need a local player, and open LocalUserPanel when
 * playerID is empty.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadMenuScene : MonoBehaviour
{
    public string loadLevel;
    public GameObject LocalUserPanel;
    GameObject gManager;
    // Use this for initialization
    void Start()
    {
        gManager = GameObject.Find("GameManager");
    }

    public void ChangeScene()
    {
        // When a player is set, the make button also leaves play-only mode and points saves at the
        // CustomLevels folder before loading.
        if (gameObject.name == "makeBtn" && gManager.GetComponent<GameManager>().playerID != string.Empty)
        {
            gManager.GetComponent<GameManager>().playOnly = false;
            gManager.GetComponent<GameManager>().saveFolder = "CustomLevels";
            StartCoroutine(CallLoad());
        }
        else if (gameObject.name == "playBtn" || gameObject.name == "makeBtn" || gameObject.name == "tabletBtn")
        {
            if (gManager.GetComponent<GameManager>().playerID == string.Empty)
            {
                LocalUserPanel.SetActive(true);
            }
            else
            {
                StartCoroutine(CallLoad());
            }
        }
        else
        {
            StartCoroutine(CallLoad());
        }
    }

    IEnumerator CallLoad()
    {
        AsyncOperation asyncOp = SceneManager.LoadSceneAsync(loadLevel);
        yield return asyncOp;

    }
}
