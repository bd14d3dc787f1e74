/*
 * When the panel starts, builds one song icon under imagesPanel for each name in GameManager's
 * song list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MusicPanel : MonoBehaviour {

	GameObject gManager;
	public GameObject imagesPanel;
	public List<string> songsList = new List<string>();

	// Use this for initialization
	void Start () 
	{
		gManager = GameObject.Find("GameManager");
	
		LoadSongs();
	}
	
	public void LoadSongs()
	{
		songsList = gManager.GetComponent<GameManager>().songsList;
		
		// Each call adds icons and removes none, so a second call repeats every entry.
		for(int i=0;i<songsList.Count;i++)
		{
			GameObject newSongIcon = Instantiate(Resources.Load("Prefabs/LevelMenuItems/SongIcon"), imagesPanel.transform.position, Quaternion.identity) as GameObject;
			newSongIcon.transform.SetParent(imagesPanel.transform);
			// Reset after parenting so each icon keeps a local scale of 1 inside the panel.
			newSongIcon.transform.localScale = new Vector3(1f,1f,1f);
			
			
			// The label turns hyphens into spaces, so Blue-Sky becomes Blue Sky; mySong keeps the
			// raw name as the resource path.
			newSongIcon.GetComponent<LevelBox>().levelName.GetComponent<Text>().text = songsList[i].Replace("-", " ");
			newSongIcon.GetComponent<MusicButton>().mySong = songsList[i];
		}
		
	}
}
