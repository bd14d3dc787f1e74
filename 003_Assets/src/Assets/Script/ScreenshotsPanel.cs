/*
 * Fills imagesPanel with screenshot thumbnails for the current level each time the panel is
 * enabled. LoadScreenshots first clears the old thumbnails. It then either asks the server for the
 * level's gameplay shots or reads the locally saved order list, creating one thumbnail per shot
 * and loading the images one at a time. Each thumbnail's EditDeleteScreenshot.myName is set here,
 * and online its LevelBox.ID as well, so that the thumbnail's edit and delete actions can find the
 * shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotsPanel : MonoBehaviour {

	public GameObject imagesPanel;
	string myName;
	
	GameObject sceneManager;
	GameObject gManager;
	string levelName;
	string saveFolder;
	int fCount;
	
	ScreenshotSaveValues screenShotValues = new ScreenshotSaveValues();

	public List<string> namePool = new List<string>();
	public List<string> orderPool = new List<string>();

	// Use this for initialization
	void OnEnable()
	{
		sceneManager = GameObject.Find("SceneManagment");
		gManager = GameObject.Find("GameManager");

		// Runs on every activation, so the list is rebuilt each time the panel opens.
		StartCoroutine(LoadScreenshots());
	
	}


	public IEnumerator LoadScreenshots()
	{
		levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		
		string myURL = gManager.GetComponent<GameManager>().schoolUrl;
		
		string authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		
		string playerID = gManager.GetComponent<GameManager>().playerID;
		Transform[] children = imagesPanel.GetComponentsInChildren<Transform>();
		// Index 0 is imagesPanel itself, which GetComponentsInChildren includes, so the loop
		// starts at 1; Destroy takes effect at the end of the frame.
		for(int i=1;i<children.Length;i++)
		{
				Destroy(children[i].gameObject);
		}
		
		if(gManager.GetComponent<GameManager>().onlineAccount)
		{
			levelName = gManager.GetComponent<GameManager>().levelToStart;
			
			saveFolder = gManager.GetComponent<GameManager>().saveFolder;
			
			string kind = "gameplay";
			
			// Requests only gameplay shots for the level in levelToStart.
			string url = "https://school.example/api/screenshots.json?auth_token="+authToken+"&kind="+kind+"&level="+levelName;
			WWW www = new WWW(url);
			yield return www;
			// JsonUtility matches JSON keys to parseJSON's field names; the three lists are read
			// as parallel arrays indexed up to the count of screenshot_id.
			parseJSON shots = JsonUtility.FromJson<parseJSON>(www.text);
			for(int i=0;i<shots.screenshot_id.Count;i++)
			{
				GameObject screenShotImage = Instantiate(Resources.Load("Prefabs/LevelMenuItems/screenshotThumbnail"), imagesPanel.transform.position, Quaternion.identity) as GameObject;
				screenShotImage.transform.SetParent( imagesPanel.transform);
				screenShotImage.transform.localScale = new Vector3(1f,1f,1f);
				screenShotImage.GetComponent<LevelBox>().levelName.GetComponent<Text>().text = shots.caption[i];
				screenShotImage.GetComponent<LevelBox>().ID = shots.screenshot_id[i];
				// The id is stored twice: as LevelBox.ID for online deletion and as text in myName
				// for editing.
				screenShotImage.GetComponent<EditDeleteScreenshot>().myName = shots.screenshot_id[i].ToString();
				www = new WWW(shots.screenshot_url[i]);
				// Images download one after another, so each thumbnail shows its caption before
				// its image arrives.
				yield return www;
				screenShotImage.GetComponent<LevelBox>().thumbnail.GetComponent<RawImage>().texture = www.texture;
				// SetNativeSize sizes the RawImage to the pixel size of the downloaded texture.
				screenShotImage.GetComponent<LevelBox>().thumbnail.GetComponent<RawImage>().SetNativeSize();
			}
		}
		else
		{

			//load context capture pool list
			levelName = gManager.GetComponent<GameManager>().levelToStart;
			
			saveFolder = gManager.GetComponent<GameManager>().saveFolder;
			
			// Without a saved order list, no local thumbnails are created.
			if(ES2.Exists(playerID+saveFolder+levelName+"screenshots_screenshotOrder.txt?tag=screenshotOrder"+levelName))
			{
				orderPool = ES2.LoadList<string>(playerID+saveFolder+levelName+"screenshots_screenshotOrder.txt?tag=screenshotOrder"+levelName);
				
				for(int i=0;i<orderPool.Count;i++)
				{
					// Example key: p1, s, L1 and shot name 3 give
					// p1sL1screenshots3screenshotData_capture.txt?tag=screenshotDataL1.
					if(ES2.Exists(playerID+saveFolder+levelName+"screenshots"+orderPool[i]+"screenshotData_capture.txt?tag=screenshotData"+levelName))
						screenShotValues = ES2.Load<ScreenshotSaveValues>(playerID+saveFolder+levelName+"screenshots"+orderPool[i]+"screenshotData_capture.txt?tag=screenshotData"+levelName);
					else
						screenShotValues = new ScreenshotSaveValues();
					
					GameObject screenShotImage = Instantiate(Resources.Load("Prefabs/LevelMenuItems/screenshotThumbnail"), imagesPanel.transform.position, Quaternion.identity) as GameObject;
					screenShotImage.transform.SetParent( imagesPanel.transform);
					screenShotImage.transform.localScale = new Vector3(1f,1f,1f);
					
					
					screenShotImage.GetComponent<LevelBox>().levelName.GetComponent<Text>().text = screenShotValues.screenTitle;
					screenShotImage.GetComponent<EditDeleteScreenshot>().myName = orderPool[i];
					
					Texture2D temp = new Texture2D(0, 0);
					
					// Reads capture.png from the folder that EditDeleteScreenshot deletes from:
					// persistentDataPath/playerID/saveFolder/levelName/screenshots/name.
					WWW www = new WWW("file://"+Application.persistentDataPath+"/"+playerID+"/"+saveFolder+"/"+levelName+"/screenshots/"+orderPool[i]+"/capture.png");
					yield return www;
					temp = www.texture;
					
					Transform thumb = screenShotImage.GetComponent<LevelBox>().thumbnail.transform;
					thumb.GetComponent<RawImage>().texture = temp;
					screenShotImage.GetComponent<LevelBox>().thumbnail.GetComponent<RawImage>().SetNativeSize(); 			
				}
			}
		}	


	}

	/// <summary>
	/// Target type for the server's JSON reply; its field names must match the reply's keys.
	/// </summary>
	public class parseJSON 
	{
		public List<int> screenshot_id;
		public List<string> screenshot_url;
		public List<string> caption;
	}
}
