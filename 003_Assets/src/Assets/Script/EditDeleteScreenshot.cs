/*
 * Runs the edit and delete actions of one screenshot thumbnail. EditShot shows the camera panel,
 * passes myName to the ScreenShot editor and then toggles the tablet shut. DeleteShot reads the
 * player, save folder and level from GameManager. For online accounts it posts a delete request;
 * otherwise it removes the local files and updates the saved lists. Both delete paths end in
 * DelayedClose, which destroys this thumbnail. DeleteShot must run before OnlineDelete, because
 * DeleteShot is what fills gManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditDeleteScreenshot : MonoBehaviour {

	/// <summary>
	/// Key of the shot, set by ScreenshotsPanel: the local folder name for offline shots, or the
	/// server id as text for online ones.
	/// </summary>
	public string myName;
	
	GameObject SceneManager;
	GameObject gManager;
	GameObject cameraPanel;

	string levelName;
	string saveFolder;
	string playerID;
	/// <summary>
	/// Working copies of the saved name and order lists, reloaded on every local delete.
	/// </summary>
	public List<string> namePool = new List<string>();
	public List<string> orderPool = new List<string>();
	// Use this for initialization
	void Start () 
	{
	}
	
	public void EditShot()
	{
		GameObject camerBtn = GameObject.Find("CameraButton");
		camerBtn.GetComponent<ScreenShot>().cameraPanel.SetActive(true);
		
		// The editing coroutine runs on this component, so it stops if this thumbnail is destroyed
		// or deactivated before it finishes.
		StartCoroutine(camerBtn.GetComponentInChildren<ScreenShot>().EditScreenshot(myName));
		
		StartCoroutine(DelayedTabletClose());
		
	}
	
	/// <summary>
	/// OpenCloseTablet only toggles, so this closes the tablet only if the tablet is open at that
	/// moment.
	/// </summary>
	IEnumerator DelayedTabletClose()
	{
		yield return new WaitForSeconds(0.15f);//wait for screenshot still image completion
		
		GameObject tabBtn = GameObject.Find("TabletButton");
		tabBtn.GetComponent<OpenTablet>().OpenCloseTablet();
	}
	
	
	IEnumerator OnlineDelete()
	{
		
		string myURL = gManager.GetComponent<GameManager>().schoolUrl;
		
		string authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		// The server id that ScreenshotsPanel stored on this thumbnail's LevelBox.
		int ID = GetComponent<LevelBox>().ID;
		
		WWWForm form = new WWWForm();
		form.AddField ("auth_token", authToken);
		form.AddField ("id", ID);
		
		WWW www = new WWW("https://school.example/api/delete-screenshot", form);
		
		yield return www;
		print (www.text);
		if (!string.IsNullOrEmpty(www.error))
			yield break; //not deleted: the shot stays listed
		
		StartCoroutine(DelayedClose());
	
	}
	
	public void DeleteShot()
	{
		
		SceneManager = GameObject.Find("SceneManagment");
		gManager = GameObject.Find("GameManager");
		levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		playerID = gManager.GetComponent<GameManager>().playerID;
		

		if(gManager.GetComponent<GameManager>().onlineAccount)
		{
			StartCoroutine(OnlineDelete());
		}
		else
		{
			namePool.Clear();
			// Example key: playerID p1, saveFolder s and levelName L1 give
			// p1sL1screenshots_screenshotNames.txt?tag=screenshotNamesL1.
			namePool = ES2.LoadList<string>(playerID+saveFolder+levelName+"screenshots_screenshotNames.txt?tag=screenshotNames"+levelName);
			
			orderPool.Clear();
			orderPool = ES2.LoadList<string>(playerID+saveFolder+levelName+"screenshots_screenshotOrder.txt?tag=screenshotOrder"+levelName);
			// File.Delete raises no exception when the file is already gone.
			System.IO.File.Delete(Application.persistentDataPath+"/"+playerID+"/"+saveFolder+"/"+levelName+"/screenshots/"+myName+"/capture.png");
			System.IO.File.Delete(Application.persistentDataPath+"/"+playerID+"/"+saveFolder+"/"+levelName+"/screenshots/"+myName+"/screenshotData_capture.txt");
			
			//update list
			orderPool.Remove(myName);
			// Remove above took myName out of the display order, matching the first occurrence
			// only and changing nothing if it is absent; the name is then appended to namePool.
			// For example, order [a,b,c] with myName b is saved as [a,c].
			namePool.Add(myName);
			ES2.Save(namePool, playerID+saveFolder+levelName+"screenshots_screenshotNames.txt?tag=screenshotNames"+levelName);
			ES2.Save(orderPool, playerID+saveFolder+levelName+"screenshots_screenshotOrder.txt?tag=screenshotOrder"+levelName);
			// The thumbnail is destroyed only after both lists are saved.
			StartCoroutine(DelayedClose());
		}
		

		
	}
	

	/// <summary>
	/// Waits 0.25 s, then destroys the whole thumbnail object.
	/// </summary>
	IEnumerator DelayedClose()
	{
		yield return new WaitForSeconds(0.25f);
		
		Destroy (this.gameObject);
		
		
		yield return null;
	}
	
}
