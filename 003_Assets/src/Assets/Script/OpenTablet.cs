/*
 * Opens and closes the tablet panel together with the main camera's zoom. Opening shows the panel
 * and blocks zoom; closing hides it and allows zoom again.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
public class OpenTablet : MonoBehaviour 
{
	public GameObject tabletPanel;
	GameObject gManager;
	public GameObject camerBtn;

	/// <summary>
	/// The only record of open state. Changes made to tabletPanel elsewhere do not update it, and
	/// OpenCloseTablet decides by this flag alone.
	/// </summary>
	bool tabletOpen=false;
	// Use this for initialization
	void Start () 
	{
		gManager = GameObject.Find("GameManager");
	
	}

	public void MovePosition()
	{
		this.transform.position = camerBtn.transform.position;
	}
	
	public void OpenCloseTablet()
	{
		if(tabletOpen==false)
		{
			GameObject MainCamera = GameObject.Find("MainCamera");
			MainCamera.GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = false;
			tabletPanel.SetActive(true);
			tabletOpen=true;
		}
		else
		{
			GameObject MainCamera = GameObject.Find("MainCamera");
			MainCamera.GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = true;
			tabletOpen=false;
			tabletPanel.SetActive(false);
		}
	}
}
