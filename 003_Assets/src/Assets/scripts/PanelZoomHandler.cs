/*
 * DisableZoom turns off zooming on the ProCamera2DPanAndZoom component of the object named
 * MainCamera, and EnableZoom turns it back on.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class PanelZoomHandler : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void DisableZoom()
	{
		GameObject.Find("MainCamera").GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = false;
	}
	public void EnableZoom()
	{
		GameObject.Find("MainCamera").GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = true;
	}
}
