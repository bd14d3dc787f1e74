/*
 * A confirmation dialog for deleting a local user. OnEnable copies the picture and name of the
 * user panel being edited. ReallyDelete deletes only when dropdown option 0 is chosen, and
 * otherwise plays the fail sound. DeleteUser removes every file and folder in persistent data
 * whose name starts with the user's object name and clears that user's PlayerPrefs keys. It logs
 * the user out if they are current, then after one second closes the build panel and this dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ReallyDeleteConfirm : MonoBehaviour
{
    public GameObject currentUserPanel;
    public GameObject currentImage;
    public GameObject currentText;
    public GameObject userImage;
    public GameObject userName;
    public GameObject dDown;
    public GameObject editingUser;
    public GameObject buildUser;
    public AudioClip success;
    public AudioClip fail;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        userImage.GetComponent<Image>().sprite = editingUser.GetComponent<UserPanelScript>().imageBox.GetComponent<Image>().sprite;

        userName.GetComponent<Text>().text = editingUser.GetComponentInChildren<Text>(true).text;
    }

    void OnDisable ()
    {
        // The dropdown goes back to option 1 on close, so the next opening does not start on the
        // delete choice.
        dDown.GetComponent<Dropdown>().value = 1;
    }

    public void ReallyDelete()
    {
        if (dDown.GetComponent<Dropdown>().value == 0)
        {
           
            StartCoroutine (DeleteUser());
        }
        else
        {
            GetComponent<AudioSource>().clip = fail;
            GetComponent<AudioSource>().Play();
        }

        
    }

    public IEnumerator DeleteUser()
    {
        string delName = editingUser.name;

        DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] fInfo = info.GetFiles();

        DirectoryInfo[] dInfo = info.GetDirectories();
        foreach (DirectoryInfo dir in dInfo)
        {
            // Any folder whose name begins with the user's name is removed together with all its
            // contents.
            if (dir.Name.StartsWith(delName))
            {
                print(Application.persistentDataPath + "/" + dir.Name);

                System.IO.Directory.Delete(Application.persistentDataPath + "/" + dir.Name, true);
            }

        }

        foreach (FileInfo f in fInfo)
        {
            if (f.Name.StartsWith(delName))
            {
                print(Application.persistentDataPath + "/" + f.Name);

                File.Delete(Application.persistentDataPath + "/" + f.Name);
            }

        }

        // These are the same two key forms, name and name plus "Image", that UserPanelScript reads
        // for a player's name and picture.
        PlayerPrefs.DeleteKey(delName);
        PlayerPrefs.DeleteKey(delName + "Image");

        GameObject gManager = GameObject.Find("GameManager");

        string currPlayer = gManager.GetComponent<GameManager>().playerID;
        if (currPlayer == delName)
        {
            gManager.GetComponent<GameManager>().playerID = string.Empty;
            // When the current user is deleted, the header falls back to the first picture in
            // userPics and a log-in prompt.
            currentImage.GetComponent<Image>().sprite = currentUserPanel.GetComponent<CurrentUserPanel>().userPics[0];
            currentText.GetComponent<Text>().text = "click to log in";
        }

        GetComponent<AudioSource>().clip = success;
        GetComponent<AudioSource>().Play();

        // The one-second wait lets the success sound play before the dialog closes.
        yield return new WaitForSeconds(1f);

        buildUser.GetComponent<CreateUserPanel>().CloseNoSave();
        gameObject.SetActive(false);



    }

}
