using UnityEngine;
using UnityEngine.EventSystems;

public class RemovePlatform : MonoBehaviour , IPointerClickHandler
{
	public GameObject addButton;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	/// <summary>
	/// Removal is left to the AddPlatform on addButton, which manages the segments.
	/// </summary>
	public void OnPointerClick (PointerEventData eventData)
	{
		addButton.GetComponent<AddPlatform>().RemovePlatform();
	}
}
