using UnityEngine;
using UnityEngine.EventSystems;

public class PlatformUIDrag : MonoBehaviour, IDragHandler 
{

	private GameObject myCurrentObject; //so I can only have one copy of the object in the world at a time
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(myCurrentObject)
		{
	        	// Uses the raw screen pixel position with no world conversion, unlike
	        	// ObjectDraggable.
	        	myCurrentObject.transform.position = Input.mousePosition;
		}
	}
}
