// SHELL: signatures only, to be replaced by the area's real stand-in code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace UnityEngine.EventSystems
{
	public class ventTrigger : MonoBehaviour
	{

	}

	public class BeginDragHandler
	{

	}

	public class DragHandler
	{

	}

	public class EndDragHandler
	{

	}

	public class PointerClickHandler
	{

	}

	public class PointerDownHandler
	{

	}

	public class PointerUpHandler
	{

	}

	public class ointerEventData
	{
		public Vector2 position { get; set; }
	}
}
