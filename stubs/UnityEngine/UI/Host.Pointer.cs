// The host's pointer (Unity's EventSystem and input module): presses, releases, clicks and drags sent to a named
// object as the player's mouse would, in Unity's order, with mouse button 0 and Input.mousePosition kept in step.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Hosting
{
	public static partial class Host
	{
		static GameObject pressed;

		static partial void ResetUI()
		{
			pressed = null;
			ExecuteEvents.selected = null;
		}

		// Wires the event to target.method as a scene does (a fixed argument, else the event's value); copies keep it.
		public static void Wire(UnityEventBase unityEvent, Object target, string method, object argument = null)
		{
			unityEvent.AddPersistent(target, method, argument);
		}

		// The pointer methods below, on the active object of that name.
		public static void PointerDown(string name) { PointerDown(Find(name)); }
		public static void PointerUp(string name) { PointerUp(Find(name)); }
		public static void Click(string name) { Click(Find(name)); }
		public static void Drag(string name, Vector2 from, Vector2 to, int frames = 10) { Drag(Find(name), from, to, frames); }

		// Presses and releases mouse button 0 on the object: pointer down, pointer up, pointer click.
		public static void Click(GameObject target)
		{
			PointerDown(target);
			PointerUp(target);
		}

		// Presses mouse button 0 on the object at its centre on screen, then runs a frame.
		public static void PointerDown(GameObject target)
		{
			Press(target, ScreenCentre(target));
			Engine.Frame();
		}

		// Releases mouse button 0 over the object: pointer up to the pressed object, a click if it is that object's.
		public static void PointerUp(GameObject target)
		{
			PointerEventData data = Move(ScreenCentre(target));
			Input.MouseButton(0, false);
			GameObject upAt = pressed;
			pressed = null;
			ExecuteEvents.Execute<IPointerUpHandler>(upAt, h => h.OnPointerUp(data));
			if (upAt != null && ExecuteEvents.Hittable(target) && upAt == ExecuteEvents.Handler<IPointerClickHandler>(target))
				ExecuteEvents.Execute<IPointerClickHandler>(upAt, h => h.OnPointerClick(data));
			Engine.Frame();
		}

		// Drags from one screen position to another over the given frames, pressing on the object. Unity's order: down;
		// begin drag and one drag a frame as the pointer moves; up, then end drag (no click: the host does no raycast).
		public static void Drag(GameObject target, Vector2 from, Vector2 to, int frames = 10)
		{
			Press(target, from);
			GameObject dragged = ExecuteEvents.Hittable(target) ? ExecuteEvents.Handler<IDragHandler>(target) : null;
			Engine.Frame();
			PointerEventData data = null;
			for (int i = 1; i <= frames; i++)
			{
				data = Move(Vector2.Lerp(from, to, (float)i / frames));
				if (i == 1)
					ExecuteEvents.Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
				if (dragged != null && pressed != dragged)
				{
					ExecuteEvents.Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
					pressed = null;
				}
				ExecuteEvents.Execute<IDragHandler>(dragged, h => h.OnDrag(data));
				Engine.Frame();
			}
			data = Move(to);
			Input.MouseButton(0, false);
			ExecuteEvents.Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
			pressed = null;
			ExecuteEvents.Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
			Engine.Frame();
		}

		static GameObject Find(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null)
				throw new InvalidOperationException("No active object named " + name);
			return go;
		}

		// A UI object's centre is in screen pixels (overlay canvas); a world object's goes through the main camera.
		static Vector2 ScreenCentre(GameObject target)
		{
			var rect = target.transform as RectTransform;
			if (rect != null)
				return new Vector2(rect.worldRect.x + rect.worldRect.width / 2f, rect.worldRect.y + rect.worldRect.height / 2f);
			return RectTransformUtility.WorldToScreenPoint(Camera.main, target.transform.position);
		}

		static PointerEventData Move(Vector2 position)
		{
			Input.mousePosition = new Vector3(position.x, position.y, 0f);
			return new PointerEventData { position = position };
		}

		// The press goes to the first pointer-down handler up from the object (else its click handler), which is
		// remembered for the release; pressing elsewhere than the selected object clears the selection.
		static void Press(GameObject target, Vector2 position)
		{
			PointerEventData data = Move(position);
			Input.MouseButton(0, true);
			pressed = null;
			if (!ExecuteEvents.Hittable(target))
				return;
			if (ExecuteEvents.Handler<UI.Selectable>(target) != ExecuteEvents.selected)
				ExecuteEvents.selected = null;
			pressed = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data))
				?? ExecuteEvents.Handler<IPointerClickHandler>(target);
		}
	}
}
