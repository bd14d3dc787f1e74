/*
 * Shows the user chosen in GameManager.playerID, reading the name and picture index from
 * PlayerPrefs under playerID and playerID+"Image".
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CurrentUserPanel : MonoBehaviour {

	public GameObject currentImage;
	public GameObject currenText;
	public GameObject user1;
	public GameObject user2;
	public GameObject user3;
	public GameObject user4;
	public GameObject updateNote;
	GameObject gManager;
	public GameObject LocalUserPanel;
	public List<Sprite> userPics = new List<Sprite>();
	
	// Use this for initialization
	void Start () {
		
		gManager = GameObject.Find("GameManager");
		
		string playerSelected = gManager.GetComponent<GameManager>().playerID;
		
		string playerName = PlayerPrefs.GetString(playerSelected);
		
		
		
		string imageNumberKey = playerSelected+"Image";
		int imageNumber = PlayerPrefs.GetInt(imageNumberKey);
		
		// A missing name key reads back as an empty string, so an unknown user gets the log-in
		// prompt and keeps the default picture; a missing image key reads 0.
		if(playerName == string.Empty){
			currenText.GetComponent<Text>().text = "Click to log in";
			
		} else{
			currenText.GetComponent<Text>().text = playerName;
			currentImage.GetComponent<Image>().sprite = userPics[imageNumber];
		}
		
		
		
	}
	

}
