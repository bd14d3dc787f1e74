/*
 * Switches off zooming on the main camera's pan-and-zoom component whenever this object is
 * enabled. DisableZoom and EnableZoom let other code set it explicitly.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;
public class MainTabletCode : MonoBehaviour {

	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnEnable()
	{
		GameObject MainCamera = GameObject.Find("MainCamera");
		// The pan-and-zoom component is read from the same MainCamera object that holds the camera
		// component.
		MainCamera.GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = false;
	
	}
	public void DisableZoom()
	{
		GameObject MainCamera = GameObject.Find("MainCamera");
		MainCamera.GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = false;
		
	}
	
	public void EnableZoom()
	{
		GameObject MainCamera = GameObject.Find("MainCamera");
		MainCamera.GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = true;
		
	}
}
