/*
 * Moves the object to the pointer's screen position during a UI drag, fixing z at -5; drag start
 * and end do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragMe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public void OnBeginDrag(PointerEventData eventData)
	{

	}

	public void OnDrag(PointerEventData eventData)
	{
		transform.position = new Vector3(eventData.position.x, eventData.position.y, -5);
	}

	public void OnEndDrag(PointerEventData eventData)
	{

	}
}
