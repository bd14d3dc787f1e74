/*
 * Saves and restores which collectable objects in a level have been collected, either to a web
 * store through ES2Web or to a local ES2 file, chosen by the GameManager's onlineAccount flag.
 * SaveAll and LoadAll first copy the level name, save folder, player ID, base URL and auth token
 * from the GameManager into fields, then branch. UploadViolumData and DownloadViolumData read
 * those fields, so they rely on SaveAll or LoadAll having run first. States are stored one per
 * collectable in list order, and isActive true means not yet collected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ViolumSave : MonoBehaviour {

	private string levelName;
	private string saveFolder;
	public List<CollectViolumSaveValues> collectViolumSavedList = new List<CollectViolumSaveValues>();
	/// <summary>
	/// Index i here pairs with index i in the saved list, so this order must match between saving
	/// and loading.
	/// </summary>
	public List<GameObject> collectViolum = new List<GameObject>();
	/// <summary>
	/// Found by name in Start, so every coroutine here needs Start to have run before it.
	/// </summary>
	private GameObject gManager;
	private string authToken;
	private string myURL;
	private string playerID;
	private GameObject saveProgress;

	void Start () {
		gManager=GameObject.Find("GameManager");
		
	}

	#region uploading
	public IEnumerator UploadViolumData(List<CollectViolumSaveValues> collectViolumSavedList, string tag)
	{
		int uploadTry = 0;
		string schoolDB=gManager.GetComponent<GameManager>().schoolID;
		string userName=gManager.GetComponent<GameManager>().username;
		// Appends query parameters to the base URL that SaveAll set; the file name joins save
		// folder, level and user name, so each user and level gets its own remote file.
		myURL+="?webfilename=collectViolumData" + saveFolder+levelName+userName+"&webusername="+schoolDB+"&webpassword=ES2_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL+ "&tag="+authToken);
		yield return StartCoroutine(web.Upload<CollectViolumSaveValues>(collectViolumSavedList));
		// Tries the upload again, up to five more times, while the error code reads "00"; any
		// other code ends the loop at once.
		while(web.errorCode=="00"&&uploadTry<5)
		{
			Debug.LogError(web.errorCode+":"+web.error+" Try "+ (uploadTry).ToString());
			uploadTry++;
			yield return StartCoroutine(web.Upload<CollectViolumSaveValues>(collectViolumSavedList));
		}
		print ("ot of while try is "+uploadTry+"name is violum save");
		// The progress display only advances after an upload without error.
		if(!web.isError)
		{
			if(saveProgress)
			{	saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();}
		}
		
		yield return null; 
	}
	#endregion

	#region Downloading
	public IEnumerator DownloadViolumData(string tag)
	{
		int uploadTry = 0;
		string schoolDB=gManager.GetComponent<GameManager>().schoolID;
		string userName=gManager.GetComponent<GameManager>().username;
		myURL+="?webfilename=collectViolumData" + saveFolder+levelName+userName+"&webusername="+schoolDB+"&webpassword=ES2_WEB_PASSWORD";

		ES2Web web = new ES2Web(myURL+"&tag="+authToken);
		yield return StartCoroutine(web.Download());
		while(web.errorCode=="00"&&uploadTry<5)
		{
			Debug.LogError(web.errorCode+":"+web.error+" Try "+ (uploadTry).ToString());
			uploadTry++;
			yield return StartCoroutine(web.Download());
		}
		print ("ot of while try is "+uploadTry+"name is violum save");
		if(web.isError)
		{
			Debug.LogError(web.errorCode+":"+web.error);
		}else
		{
		collectViolumSavedList.Clear();
		// Replaces the list with the downloaded one, read using the auth token as its tag.
		collectViolumSavedList = 	web.LoadList<CollectViolumSaveValues>(authToken);
			
			for(int i=0;i<collectViolumSavedList.Count;i++)
			{

				// Only collected entries are applied; entries saved as still active leave the
				// scene object as it is.
				if(!collectViolumSavedList[i].isActive)
				{
					collectViolum[i].GetComponentInChildren<ViolumFound>(true).wasCollected=true;
					collectViolum[i].SetActive(collectViolumSavedList[i].isActive);

				}
			}

			
		}
		
		yield return null; 
	}
	#endregion

	#region Saving Level Report
	public IEnumerator SaveAll()
	{
		levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		playerID=gManager.GetComponent<GameManager>().playerID;
		saveProgress=GameObject.Find("SaveProgress");
		collectViolumSavedList.Clear();
		myURL=gManager.GetComponent<GameManager>().schoolUrl;
		authToken=gManager.GetComponent<GameManager>().playerAuthToken;
		for(int i=0;i<collectViolum.Count;i++)
		{
			
			// Saves the inverse of wasCollected, so a collected object is stored with isActive
			// false.
			collectViolumSavedList.Add (new CollectViolumSaveValues(){isActive=(!collectViolum[i].GetComponentInChildren<ViolumFound>(true).wasCollected)});

		}
		if(gManager.GetComponent<GameManager>().onlineAccount)
		{
			print ("online save");
			yield return StartCoroutine(UploadViolumData(collectViolumSavedList, "collectViolumData"+levelName)); 
		}else
		{
		// The offline path writes the same list to a local file whose name combines player, folder
		// and level, tagged by level.
		ES2.Save(collectViolumSavedList, playerID+saveFolder+levelName+"collectViolumData.txt" +"?tag=collectViolumData"+levelName);
			if(saveProgress)
			{	saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();}
			print ("offline save tele");
		}
		
		yield return null; 
		
	}
	#endregion

	#region Load Level Report


	public IEnumerator LoadAll()
	{
		levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		playerID=gManager.GetComponent<GameManager>().playerID;
		myURL=gManager.GetComponent<GameManager>().schoolUrl;
		authToken=gManager.GetComponent<GameManager>().playerAuthToken;
		if(gManager.GetComponent<GameManager>().onlineAccount)
		{
			print ("online load");
			yield return StartCoroutine(DownloadViolumData("collectViolumData"+levelName)); 

		}else
		{
		// Without a local file nothing is changed, so the scene keeps its current collectable
		// states.
		if(ES2.Exists(playerID+saveFolder+levelName+"collectViolumData.txt" +"?tag=collectViolumData"+levelName))
		{
			collectViolumSavedList.Clear();
		collectViolumSavedList = ES2.LoadList<CollectViolumSaveValues>(playerID+saveFolder+levelName+"collectViolumData.txt" +"?tag=collectViolumData"+levelName);
			print ("i loaded collect violum file from "+saveFolder);
			for(int i=0;i<collectViolumSavedList.Count;i++)
			{

				if(!collectViolumSavedList[i].isActive)
				{
					collectViolum[i].GetComponentInChildren<ViolumFound>(true).wasCollected=true;
					collectViolum[i].SetActive(collectViolumSavedList[i].isActive);

				}
			}

		}
		}
		yield return null; 
	}
	#endregion
}

public class CollectViolumSaveValues 
{
	/// <summary>
	/// True while the matching collectable has not been collected.
	/// </summary>
	public bool isActive { get; set; }
}
