/*
 * Switches a code block's interaction off and back on. Deactivate and Reactivate toggle its
 * BoxCollider2D, its BlockDraggable, and the first Dropdown and Button found. The Dropdown
 * variants toggle only the dropdown, the button and dragging, and leave the collider as it is.
 */
using UnityEngine;

public class CodeBlockStateChange : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Deactivate()
	{
		GetComponent<BoxCollider2D>().enabled = false;	
		GetComponent<BlockDraggable>().enabled = false;
		// GetComponentInChildren also checks this object itself and returns only the first match;
		// a control that is missing is skipped.
		if (GetComponentInChildren<UnityEngine.UI.Dropdown>())
			GetComponentInChildren<UnityEngine.UI.Dropdown>().enabled = false;
		if (GetComponentInChildren<UnityEngine.UI.Button>())
			GetComponentInChildren<UnityEngine.UI.Button>().enabled = false;
	}

	public void Reactivate()
	{
		GetComponent<BoxCollider2D>().enabled = true;	
		GetComponent<BlockDraggable>().enabled = true;
		if (GetComponentInChildren<UnityEngine.UI.Dropdown>())
			GetComponentInChildren<UnityEngine.UI.Dropdown>().enabled = true;
		if (GetComponentInChildren<UnityEngine.UI.Button>())
		{
			GetComponentInChildren<UnityEngine.UI.Button>().enabled = true;
		}
	}

	public void DeactivateDropdown()
	{
		if (GetComponentInChildren<UnityEngine.UI.Dropdown>())
			GetComponentInChildren<UnityEngine.UI.Dropdown>().enabled = false;
				
		if (GetComponentInChildren<UnityEngine.UI.Button>())
			GetComponentInChildren<UnityEngine.UI.Button>().enabled = false;

		GetComponent<BlockDraggable>().enabled = false;
	}
	
	public void ReactivateDropdown()
	{
		if (GetComponentInChildren<UnityEngine.UI.Dropdown>())
			GetComponentInChildren<UnityEngine.UI.Dropdown>().enabled = true;
				
		if (GetComponentInChildren<UnityEngine.UI.Button>())
			GetComponentInChildren<UnityEngine.UI.Button>().enabled = true;

		GetComponent<BlockDraggable>().enabled = true;
	}
}
