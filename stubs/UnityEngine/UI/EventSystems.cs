// Stand-in for UnityEngine.EventSystems: UIBehaviour, the pointer handler interfaces, PointerEventData, EventTrigger,
// and how an event reaches its handlers (Unity's ExecuteEvents) and which object is selected.
using System;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class PointerEventData
	{
		internal PointerEventData() { }

		public Vector2 position { get; set; }
	}

	// UI components need a RectTransform: adding one swaps the object's Transform for a RectTransform.
	[RequireComponent(typeof(RectTransform))]
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventTrigger : MonoBehaviour
	{
	}

	static class ExecuteEvents
	{
		// The selected object (EventSystem.currentSelectedGameObject); an input field is focused while selected.
		internal static GameObject selected;

		static bool Receives(Component c)
		{
			var b = c as Behaviour;
			return !c.destroyed && (b == null || (b.enabledValue && b.gameObject.activeInHierarchy));
		}

		// The first object from go up its parents with a component that handles T, as Unity's GetEventHandler.
		internal static GameObject Handler<T>(GameObject go)
		{
			for (Transform t = go == null ? null : go.transform; t != null; t = t.parentValue)
				foreach (Component c in t.gameObject.components)
					if (c is T && Receives(c))
						return t.gameObject;
			return null;
		}

		// Sends the event to every component of go that handles T; a handler's exception is logged.
		internal static void Execute<T>(GameObject go, Action<T> call)
		{
			if (go == null)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is T) || !Receives(c))
					continue;
				try
				{
					call((T)(object)c);
				}
				catch (Exception e)
				{
					Engine.LogException(e);
				}
			}
		}

		// Sends the event to the first handler from go up its parents; returns the object that handled it.
		internal static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call)
		{
			GameObject handler = Handler<T>(go);
			Execute(handler, call);
			return handler;
		}

		// A CanvasGroup with blocksRaycasts off (on the object or above it) hides the object from the pointer.
		internal static bool Hittable(GameObject go)
		{
			if (!go || !go.activeInHierarchy)
				return false;
			for (Transform t = go.transform; t != null; t = t.parentValue)
				foreach (Component c in t.gameObject.components)
					if (c is CanvasGroup && Receives(c) && !((CanvasGroup)c).blocksRaycasts)
						return false;
			return true;
		}
	}
}
