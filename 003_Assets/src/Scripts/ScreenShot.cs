using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;

public class ScreenShot : MonoBehaviour {
	
	//gets name of this screeshot as per save data folder
	private string myName;

	public GameObject cameraPanel; //sloider panel
	public GameObject cameraShot; //image for screenshot
	public GameObject fullText;  //text gameobject
	public GameObject tablet; //tablet object

	public AudioClip cameraFx; //sound when picture is taken
	public AudioClip fullWarning; //sound when camera is full

	public GameObject titleField; //takes title text typed in
	public GameObject descriptionField; //takes description text as typed

	public ScreenshotSaveValues screenShotValues = new ScreenshotSaveValues();

	GameObject SceneManager; //top manager for game
	GameObject gManager; //gets target from GameManager script
	string levelName; //loads the active level

	string saveFolder; //load the save data folder
//count of screenshots in folder
	int fCount;

	public List<string> namePool = new List<string>();
	public List<string> orderPool = new List<string>();

	public bool forEdit;

	string onlineShotUrl;
	string deleteShotUrl;

	//===================================  START ====================================//

	void Start(){

		SceneManager = GameObject.Find("SceneManagment"); //find the main manager object

		gManager = GameObject.Find("GameManager"); //find the target scene

		levelName = gManager.GetComponent<GameManager>().levelToStart; //set the current level

		saveFolder = gManager.GetComponent<GameManager>().saveFolder; //save folder name

		GameObject tabletButton = GameObject.Find("TabletButton");
		tabletButton.GetComponent<OpenTablet>().camerBtn = this.gameObject;

		tabletButton.GetComponent<OpenTablet>().MovePosition();

		if(gManager.GetComponent<GameManager>().noCamera == true){
			this.gameObject.SetActive(false);
		}

	}
////////////////////////////////////////////////////////////////////////////////////////
///
/// EDIT SCREENSHOT RUN CO ROUTINE
/// 
 IEnumerator RunDownload(){
	 	
	 	print("edit run download");

		SceneManager = GameObject.Find("SceneManagment"); //find the main manager object
		gManager = GameObject.Find("GameManager"); //find the target scene
		levelName = gManager.GetComponent<GameManager>().levelToStart; //set the current level
		saveFolder = gManager.GetComponent<GameManager>().saveFolder; //save folder name
		var myURL = gManager.GetComponent<GameManager>().schoolUrl;
		var authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		var playerID = gManager.GetComponent<GameManager>().playerID;
		forEdit = true;
		var kind = "gameplay"; 

		 var url = "https://school.example/api/screenshots.json?auth_token="+authToken+"&kind="+kind+"&level="+levelName;

		 using (WWW www = new WWW(url)) {

			yield return www;
			parseJSON shots = JsonUtility.FromJson<parseJSON>(www.text);
			int i = shots.screenshot_id.IndexOf(int.Parse(myName));
			onlineShotUrl = shots.screenshot_url[i];
			StartCoroutine(ShowEditDetails(shots.captionTitle[i], shots.captionDesc[i]));
		}
	 	
	 	print("not yielding");

		yield return null;
	}

///
/// EDIT SCREENSHOT END
///
////////////////////////////////////////////////////////////////////////////////////////
	public IEnumerator EditScreenshot(string editName){ //for editing

	 	print("edit name is "+editName);
		SceneManager = GameObject.Find("SceneManagment"); //find the main manager object
		gManager = GameObject.Find("GameManager"); //find the target scene
		levelName = gManager.GetComponent<GameManager>().levelToStart; //set the current level
		saveFolder = gManager.GetComponent<GameManager>().saveFolder; //save folder name
		forEdit = true;
		myName = editName;

		var title = titleField.GetComponent<Text>().text; //take title
		var desc = descriptionField.GetComponent<Text>().text; //take description

		var myURL = gManager.GetComponent<GameManager>().schoolUrl;

		var authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		var playerID = gManager.GetComponent<GameManager>().playerID;

		if(gManager.GetComponent<GameManager>().onlineAccount == true){
		 	print("edit online");
			StartCoroutine(RunDownload());
		}else{
		 	print("edit offline");
			Texture2D temp = new Texture2D(0,0);

			using(WWW www = new WWW("file://" + Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/screenshots/"+ myName +"/capture.png")){

				yield return www;
				temp = www.texture;
			}

			Transform thumb = cameraShot.transform;
			((RawImage)thumb.GetComponent("RawImage")).texture = temp;

			screenShotValues = ES2.Load<ScreenshotSaveValues>(playerID+saveFolder+levelName+"screenshots"+myName+"screenshotData_capture.txt?tag=screenshotData"+levelName);
		 	print("ss title "+screenShotValues.screenTitle);
			titleField.GetComponentInParent<InputField>().text = screenShotValues.screenTitle;
			descriptionField.GetComponentInParent<InputField>().text = screenShotValues.screenDescription;
		}

	}

	IEnumerator ShowEditDetails(string title, string description){

		Texture2D temp = new Texture2D(0,0);
		
		using(WWW www = new WWW(onlineShotUrl)){
			
			yield return www;
			temp = www.texture;
		}
		
		Transform thumb = cameraShot.transform;
		((RawImage)thumb.GetComponent("RawImage")).texture = temp;
		titleField.GetComponentInParent<InputField>().text = title;
		descriptionField.GetComponentInParent<InputField>().text = description;
		
		
	}

	IEnumerator TakeScreenShotOnline(){
		
		levelName = gManager.GetComponent<GameManager>().levelToStart; //set the current level
		saveFolder = gManager.GetComponent<GameManager>().saveFolder; //save folder name
		var myURL = gManager.GetComponent<GameManager>().schoolUrl;
		var authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		var playerID = gManager.GetComponent<GameManager>().playerID;
		var kind = "gameplay"; 
		
		var url = "https://school.example/api/screenshots.json?auth_token="+authToken+"&kind="+kind+"&level="+levelName;
		
		using (WWW www = new WWW(url)) {
		    yield return www;
			if(JsonUtility.FromJson<parseJSON>(www.text).screenshot_id.Count < 6){ //six shots a level, as offline
				GetComponent<AudioSource>().clip = cameraFx; //my camera sfx
				GetComponent<AudioSource>().Play(); //play the camera sound
				myName = ""; //a new shot: the server gives it an id
				Cursor.visible = false;
				deleteShotUrl = Application.persistentDataPath + "/capture.png";
				onlineShotUrl = "file://" + deleteShotUrl;
				StartCoroutine(LoadImageFromLocal());
			}else{
				StartCoroutine(CameraIsFull());
			}
		}
	}

	public void TakeScreenshot(){  //take a screenshot
		
		forEdit = false; //new picture

		var playerID = gManager.GetComponent<GameManager>().playerID;

		if(gManager.GetComponent<GameManager>().onlineAccount == true){
			

			StartCoroutine(TakeScreenShotOnline());
	
		}else{

			if(ES2.Exists(playerID+saveFolder+levelName+"screenshots_screenshotNames.txt?tag=screenshotNames"+levelName)){
				namePool.Clear();
				namePool = ES2.LoadList<string>(playerID+saveFolder+levelName+"screenshots_screenshotNames.txt?tag=screenshotNames"+levelName); 
			}else{ //create 6 waiting saves
				namePool.Add("f");
				namePool.Add("e");
				namePool.Add("d");
				namePool.Add("c");
				namePool.Add("b");
				namePool.Add("a");
				
				for(int s = 0; s < namePool.Count; s++){ //save the needed save codes
					if (!Directory.Exists(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/screenshots/"+ namePool[s])){ //does directory exist
						Directory.CreateDirectory(Application.persistentDataPath+ "/" + playerID + "/" + saveFolder + "/" + levelName + "/screenshots/"+ namePool[s]);
						//create save data directory if needed
					}
					ES2.Save(namePool, playerID+saveFolder+levelName+"screenshots_screenshotNames.txt?tag=screenshotNames"+levelName);
				}
			}
					
			//get screenshot order list
			if(ES2.Exists(playerID+saveFolder+levelName+"screenshots_screenshotOrder.txt?tag=screenshotOrder"+levelName)){
				orderPool = ES2.LoadList<string>(playerID+saveFolder+levelName+"screenshots_screenshotOrder.txt?tag=screenshotOrder"+levelName);
			}else{
				orderPool.Clear();
			}
			
			levelName = gManager.GetComponent<GameManager>().levelToStart; //set the current level
			saveFolder = gManager.GetComponent<GameManager>().saveFolder; //save folder name
			
			if(namePool.Count > 0){ //while we dont have 6 saves

			GetComponent<AudioSource>().clip = cameraFx; //my camera sfx
			GetComponent<AudioSource>().Play(); //play the camera sound

				myName = namePool[(namePool.Count - 1)]; //count through until we have 6 pics, or replace if there are some already
				
				Cursor.visible = false;
				
				deleteShotUrl = Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/screenshots/"+ myName +"/capture.png";
				
				if(File.Exists(deleteShotUrl)){
					File.Delete(deleteShotUrl);
				}
				
				orderPool.Add(myName);
				namePool.Remove(myName);
				
				onlineShotUrl = "file://" + Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/screenshots/"+ myName +"/capture.png";
				
				StartCoroutine(LoadImageFromLocal());
			
			}else{

				StartCoroutine(CameraIsFull());
			}
		}
	}

	IEnumerator CameraIsFull(){
		
		GetComponent<AudioSource>().clip = fullWarning; //play the full warning 
		GetComponent<AudioSource>().Play(); //play the full warning sound
		
		fullText.SetActive(true);
		yield return new WaitForSeconds (5f);
		fullText.SetActive(false);
	}

	IEnumerator LoadImageFromLocal(){ //after screenshot has been taken
		
		yield return new WaitForEndOfFrame();
		
		Texture2D screenShot = new Texture2D(Screen.width, Screen.height);
		screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height),0,0);
		screenShot.Apply();
		
		yield return null;
		
		byte[] bytes = screenShot.EncodeToPNG();  
		UnityEngine.Object.Destroy(screenShot);
		
		File.WriteAllBytes(deleteShotUrl, bytes);
		
		Cursor.visible = true;
		
		//update the camera
		cameraPanel.SetActive(true);

		Texture2D temp = new Texture2D(0,0);
		
		using(WWW www = new WWW(onlineShotUrl)){
			
			yield return www;
			temp = www.texture;
		}
		
		Transform thumb = cameraShot.transform;
		((RawImage)thumb.GetComponent("RawImage")).texture = temp;
		
	}

	public void CloseAndDelete(){ //delete or reverse screenshot

		var playerID = gManager.GetComponent<GameManager>().playerID;

		if(forEdit == false){

		if(gManager.GetComponent<GameManager>().onlineAccount == true){

				File.Delete(deleteShotUrl);

				StartCoroutine(DelayedClose());

		}else{
				File.Delete(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/screenshots/"+ myName +"/capture.png");
		
				orderPool.Remove(myName);
				
				namePool.Add(myName);
				
				StartCoroutine(DelayedClose());
			}
		}else{
			
			StartCoroutine(DelayedClose());
		}
	}

	IEnumerator UploadPNG() { //upload screenshot online

	    // We should only read the screen buffer after rendering is complete
	    
		var myURL = gManager.GetComponent<GameManager>().schoolUrl;
		var authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		var playerID = gManager.GetComponent<GameManager>().playerID;
		yield return new WaitForEndOfFrame();
		
		// Create a texture the size of the screen, RGB24 format
		
		int width = Screen.width;
		int height = Screen.height;
		
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		// Read screen contents into the texture
		
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		// Encode texture into PNG
		
		byte[] bytes = tex.EncodeToPNG();
		UnityEngine.Object.Destroy(tex);
		
		// Create a Web Form
		
		var form = new WWWForm();
		
		form.AddField("frameCount", Time.frameCount.ToString());
		form.AddBinaryData("fileUpload", bytes, "screenShot.png", "image/png");
		
		var w = new WWW(myURL + "/api/screenshot", form);
		
		yield return w;
		
		if (!string.IsNullOrEmpty(w.error))
		{
			print(w.error);
		}
		else
		{
			print("Finished Uploading Screenshot");
		}
	}

	IEnumerator ForSave(){ //actually save or dont

			var title = titleField.GetComponent<Text>().text; //take title
			var desc = descriptionField.GetComponent<Text>().text; //take description
			
			screenShotValues.screenTitle = title;
			screenShotValues.screenDescription = desc;

			levelName = gManager.GetComponent<GameManager>().levelToStart; //set the current level
			saveFolder = gManager.GetComponent<GameManager>().saveFolder; //save folder name
			
					
		var myURL = gManager.GetComponent<GameManager>().schoolUrl;
		var authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		var playerID = gManager.GetComponent<GameManager>().playerID;

		if(gManager.GetComponent<GameManager>().onlineAccount == true){

			var kind = "gameplay";

			Texture2D temp = new Texture2D(0,0);

			using(WWW wwwtex = new WWW(onlineShotUrl)){
				
				yield return wwwtex;
				temp = wwwtex.texture;
			}

			var bytes = temp.EncodeToPNG();  

			yield return bytes;

			WWWForm form = new WWWForm();

			form.AddField("auth_token", authToken);
			form.AddField("kind", "gameplay");
			form.AddField("level", levelName);
			form.AddField("caption_title", title);
			form.AddField("caption_description", desc);
			form.AddField("save_slot", myName);
			form.AddBinaryData("capture", bytes, "capture.png", "image/png");


			string shotUrl = "https://school.example/api/screenshot";

			WWW wwwUpload = new WWW(shotUrl, form);

			yield return wwwUpload;

			print(wwwUpload.text);

			if (!string.IsNullOrEmpty(wwwUpload.error)) {
				yield break; //not saved: the shot stays open to save again
			}

		}else{

			//save data
			ES2.Save(screenShotValues, playerID+saveFolder+levelName+"screenshots"+myName+"screenshotData_capture.txt?tag=screenshotData"+levelName);
			if(forEdit == false){
				ES2.Save(namePool, playerID+saveFolder+levelName+"screenshots_screenshotNames.txt?tag=screenshotNames"+levelName);
				ES2.Save(orderPool, playerID+saveFolder+levelName+"screenshots_screenshotOrder.txt?tag=screenshotOrder"+levelName);
			}
		}

		StartCoroutine(DelayedClose());
		yield return null;
	}

	public void SaveAndClose(){

	StartCoroutine(ForSave());
	//save everything
	
	} 

	IEnumerator DelayedClose(){

			if(forEdit == true){
				GameObject tabletButton = GameObject.Find("TabletButton");
				tabletButton.GetComponent<OpenTablet>().OpenCloseTablet();
				GameObject.Find("MainCamera").GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = false;
			}else{
				GameObject.Find("MainCamera").GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = true;
			}

			yield return new WaitForSeconds(.15f); //wait for zoom
			//clear the fields
			titleField.GetComponentInParent<InputField>().text = string.Empty;
			descriptionField.GetComponentInParent<InputField>().text = string.Empty;
			
			cameraPanel.SetActive(false);	
	
	}

	public class parseJSON {

		public List<int> screenshot_id;
		public List<string> screenshot_url;
		public List<string> captionTitle;
		public List<string> captionDesc;
	}
}
