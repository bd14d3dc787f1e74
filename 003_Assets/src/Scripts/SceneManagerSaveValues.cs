/*
 * Get/set data bag for scene progress, tutorial, respawn and active-player state, with no logic
 * beyond auto-properties.
 */
using UnityEngine;


public class SceneManagerSaveValues  {
	
	public SceneManagerSaveValues(){}
	
	public int violumCollected {get; set;}
	
	public int violumNeeded {get; set;}
	
	public int tutorialStep {get; set;}

	public bool tutorialRunning {get; set;}
	
	public int respawnCount  {get; set;}
	
	public string activePlayerName {get; set;}
	
	public int activeRespawn  {get; set;}
	
	public bool hasLoop  {get; set;}
	
	public bool hasSwitch {get; set;}

	public int progressPercent  {get; set;}

	public int highestPercent  {get; set;}

}
