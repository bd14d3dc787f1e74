/*
 * Stops ProCamera2D pan-and-zoom from zooming whenever this object is enabled, and offers methods
 * to switch zoom off or on, finding "MainCamera" by name on each call.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
public class CamerScreenCode : MonoBehaviour {

	void OnEnable(){
		GameObject.Find("MainCamera").GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = false;
	}

	public void DisableZoom(){
		GameObject.Find("MainCamera").GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = false;
	}
	public void EnableZoom(){
		GameObject.Find("MainCamera").GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = true;
	}
}
