/*
 * Edits one local user: it loads the picture and name from the user panel in editingUser, cycles
 * the picture through userPics, and saves both to PlayerPrefs under keys built from that panel's
 * playerNumber before returning to localUserPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreateUserPanel : MonoBehaviour {

	public GameObject editingUser;
	public GameObject reallyDelete;
	public GameObject localUserPanel;
	public GameObject userImage;
	public GameObject userName;
	public GameObject currentUserPanel;
	public GameObject currentImage;
	public GameObject currentText;
	public List<Sprite> userPics = new List<Sprite>();
	
	// Use this for initialization
	void Start () {
	
	}

	void OnEnable(){
		
		// A sprite whose name contains "cog" is swapped for userPics[0], while any other sprite is
		// shown as it is.
		if(editingUser.GetComponent<UserPanelScript>().imageBox.GetComponent<Image>().sprite.name.Contains("cog")){
			userImage.GetComponent<Image>().sprite = userPics[0];
		}else{
		userImage.GetComponent<Image>().sprite = editingUser.GetComponent<UserPanelScript>().imageBox.GetComponent<Image>().sprite;
		}
		userName.GetComponent<InputField>().text = editingUser.GetComponentInChildren<Text>().text;
	}
	
	public void nextImage(){
		
		Sprite imageBoxImage = userImage.GetComponent<Image>().sprite;
		int imageNumber = userPics.IndexOf (imageBoxImage);
		// Wraps at the end: with four pictures, index 3 goes to 0, and a sprite not in the list
		// gives -1 and moves to index 0.
		if(imageNumber == userPics.Count-1){imageNumber = 0;}else{imageNumber++;}
		
		
		userImage.GetComponent<Image>().sprite = userPics[imageNumber];
	}
	public void previousImage(){
		
		Sprite imageBoxImage = userImage.GetComponent<Image>().sprite;
		int imageNumber = userPics.IndexOf (imageBoxImage);
		// Wraps at the start: with four pictures, index 0 goes to 3.
		if(imageNumber == 0){imageNumber = userPics.Count-1;}else{imageNumber--;}
		
		
		userImage.GetComponent<Image>().sprite = userPics[imageNumber];
	}
	
	public void CloseSaveBuildUser(){
		
		string playerNumber = editingUser.GetComponent<UserPanelScript>().playerNumber.Replace(" ", string.Empty);
		

		string playerImageKey = playerNumber+"Image";
			 
		
		PlayerPrefs.SetString(playerNumber,userName.GetComponent<InputField>().text);
		
		Sprite imageBoxImage = userImage.GetComponent<Image>().sprite;
		int imageNumber = userPics.IndexOf (imageBoxImage);
		print ("setting int "+imageNumber);
		// The picture is stored one above its list index, so index 2 saves 3. Spaces are stripped
		// from playerNumber, so "P 1" gives the keys "P1" and "P1Image".
		PlayerPrefs.SetInt(playerImageKey, imageNumber+1);
		localUserPanel.SetActive(true);
		GetComponent<NotificationBox>().ignoreDisable = true;
		gameObject.SetActive(false);
	}
	
	public void CloseNoSave(){
		localUserPanel.SetActive(true);
		GetComponent<NotificationBox>().ignoreDisable = true;
		gameObject.SetActive(false);
	}
	
	public void DeleteUser(){
		reallyDelete.GetComponent<ReallyDeleteConfirm>().editingUser = editingUser;
		reallyDelete.SetActive(true);
		
	}
}
