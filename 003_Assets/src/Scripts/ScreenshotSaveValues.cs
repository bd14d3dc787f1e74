/*
 * Holds a screenshot's title and description, saved and loaded by ScreenShot.
 */
using UnityEngine;


public class ScreenshotSaveValues  {
	
	public ScreenshotSaveValues(){}
	
	public string screenTitle {get; set;}
	
	public string screenDescription {get; set;}
}
