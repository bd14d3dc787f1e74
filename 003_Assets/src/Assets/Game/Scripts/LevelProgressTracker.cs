/*
 * Measures how long this component has been enabled and posts the player's best progress for the
 * current level as a form POST to a fixed progress address. OnEnable caches the GameManager and
 * scene objects and stamps the start time. UploadProgress, run as a coroutine, turns the elapsed
 * seconds into whole minutes and reads the level, auth token and login id from the GameManager.
 */
using UnityEngine;
using System.Collections;

public class LevelProgressTracker : MonoBehaviour
{
    public int percent;
    public int highestPercent;
    GameObject gManager;
    GameObject sceneManager;
    float startTime;
    float checkTime;
    int minutesPlayed;

    private void OnEnable()
    {
        gManager = GameObject.Find("GameManager");
        sceneManager = GameObject.Find("SceneManagment");
        startTime = Time.time;
    }

    void showtime()
    {
        checkTime = Time.time - startTime;
        // Rounds to the nearest minute, so 100 seconds gives 1.67 and then 2.
        minutesPlayed = Mathf.RoundToInt(checkTime / 60f);
        print("time passed " + minutesPlayed);
    }

    public IEnumerator UploadProgress()
    {
        checkTime = Time.time - startTime;
        minutesPlayed = Mathf.RoundToInt(checkTime / 60f);
        print("time passed " + minutesPlayed);
        string levelName = gManager.GetComponent<GameManager>().levelToStart;
        string myURL = gManager.GetComponent<GameManager>().schoolUrl;
        string authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        // int.Parse throws a FormatException on a non-numeric loginID, which ends the coroutine
        // before any request is sent.
        int loginID = int.Parse(gManager.GetComponent<GameManager>().loginID);
        print("progress" + levelName + loginID); 
        WWWForm form = new WWWForm();
        form.AddField("auth_token", authToken);
        form.AddField("level", levelName);
        form.AddField("progress", highestPercent); 
        form.AddField("session_id", loginID);
        form.AddField("session_length", minutesPlayed);
        
        string shotUrl = "https://school.example/api/progress";
        WWW www = new WWW(shotUrl, form);
        yield return www;
        print(www.text);
        yield return null;
    }
}
