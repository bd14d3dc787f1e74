/*
 * One local user slot in the user list. On enable it reads the slot's stored name and picture
 * index from PlayerPrefs, keyed by playerNumber with spaces removed, and uses playerNumber as the
 * label if no name is stored. A click makes the slot GameManager's player and updates the
 * current-user header. If the slot shows a cog sprite, the click opens the edit panel instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UserPanelScript : MonoBehaviour
{
    public string playerNumber;
    public GameObject imageBox;
    public GameObject localUsersPanel;
    public GameObject buildUserPanel;

    string playerName;
    int playerImage;

    public GameObject currentImage;
    public GameObject currentText;
    GameObject gManager;

    public List<Sprite> userPics = new List<Sprite>();
    // Use this for initialization
    void Start()
    {
        gManager = GameObject.Find("GameManager");
    }

    void OnEnable()
    {
        localUsersPanel.GetComponent<NotificationBox>().ignoreDisable = false;

        string noSpaceName = playerNumber.Replace(" ", string.Empty);
        print(PlayerPrefs.GetString(noSpaceName));
        playerName = PlayerPrefs.GetString(noSpaceName);
        string playerImageName = noSpaceName + "Image";

        // GetInt gives 0 for a slot with no stored picture, so it shows userPics[0]; any stored
        // index must be below the list's count.
        playerImage = PlayerPrefs.GetInt(playerImageName);

        print("player image " + playerImage);


        if (!playerName.Equals(string.Empty))
        {
            GetComponentInChildren<Text>().text = playerName;
        }
        else
        {
            GetComponentInChildren<Text>().text = playerNumber;
        }

        imageBox.GetComponent<Image>().sprite = userPics[playerImage];
    }

    public void PlayerSelected()
    {
        if (imageBox.GetComponent<Image>().sprite.name.Contains("cog"))
        {
            EditPlayer();
        }
        else
        {
            gManager.GetComponent<GameManager>().playerID = playerNumber.Replace(" ", string.Empty);

            currentImage.GetComponent<Image>().sprite = imageBox.GetComponent<Image>().sprite;
            currentText.GetComponent<Text>().text = GetComponentInChildren<Text>().text;
            gManager.GetComponent<GameManager>().LocalPlayerChange();
            localUsersPanel.SetActive(false);
        }
        
    }

    public void EditPlayer()
    {
        buildUserPanel.GetComponent<CreateUserPanel>().editingUser = gameObject;
        buildUserPanel.SetActive(true);
        // ignoreDisable keeps the Loop mesh hidden while the list closes to make way for the edit
        // panel; OnEnable clears it again.
        localUsersPanel.GetComponent<NotificationBox>().ignoreDisable = true;
        localUsersPanel.SetActive(false);
    }
}
