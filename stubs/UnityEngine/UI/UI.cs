// Stand-in for UnityEngine.UI: graphics (Text, Image, RawImage), selectables (Button, Toggle, InputField, Dropdown,
// Scrollbar), ScrollRect, GridLayoutGroup, Mask and CanvasScaler. Nothing is drawn: they keep the state the game
// reads and writes, and buttons, toggles and fields answer the pointer events the host sends.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		// CrossFadeAlpha: the rendered alpha goes from fadeFrom to fadeTo over fadeDuration seconds from fadeStart.
		float fadeFrom = 1f, fadeTo = 1f, fadeDuration;
		double fadeStart;
		bool fadeUnscaled;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		static double Now(bool unscaled)
		{
			return unscaled ? Time.frameCount * Time.frameStep : Time.timeValue;
		}

		internal float renderedAlpha
		{
			get
			{
				float t = fadeDuration <= 0f ? 1f : (float)((Now(fadeUnscaled) - fadeStart) / fadeDuration);
				return Mathf.Lerp(fadeFrom, fadeTo, t);
			}
		}

		// On an inactive object the alpha is set at once, as Unity's tween does.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeFrom = renderedAlpha;
			fadeTo = alpha;
			fadeDuration = gameObject.activeInHierarchy ? duration : 0f;
			fadeUnscaled = ignoreTimeScale;
			fadeStart = Now(ignoreTimeScale);
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		string m_Text = string.Empty;

		public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
	}

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		// The sprite's size in pixels: 100 per world unit (Unity's default pixels per unit, and the canvas's).
		public void SetNativeSize()
		{
			if (sprite != null)
				rectTransform.sizeDelta = sprite.size * 100f;
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }

		public void SetNativeSize()
		{
			if (texture != null)
				rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public class Selectable : UIBehaviour, IPointerDownHandler
	{
		public bool interactable { get; set; } = true;

		internal bool usable { get { return interactable && enabled && gameObject.activeInHierarchy; } }

		public void Select()
		{
			ExecuteEvents.selected = gameObject;
		}

		// Pressing a selectable selects it (an input field gets the focus).
		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			if (usable)
				Select();
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public UnityEvent onClick { get; set; } = new UnityEvent();

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if (usable)
				onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		bool m_IsOn;

		public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (value == m_IsOn)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if (usable)
				isOn = !isOn;
		}
	}

	public class InputField : Selectable
	{
		string m_Text = string.Empty;

		// The field shows its text in its "Text" child, as Unity's default input field does.
		public string text
		{
			get { return m_Text; }
			set
			{
				m_Text = value ?? string.Empty;
				Transform shown = transform.Find("Text");
				if (shown != null && shown.GetComponent<Text>() != null)
					shown.GetComponent<Text>().text = m_Text;
			}
		}

		public bool isFocused { get { return ExecuteEvents.selected == gameObject && enabled && gameObject.activeInHierarchy; } }

		// Unity's field selects itself when activated; the selected field has the focus.
		public void ActivateInputField()
		{
			Select();
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public OptionData() { }
			public OptionData(string text) { this.text = text; }

			public string text { get; set; }
		}

		int m_Value;

		public Text captionText { get; set; }
		public List<OptionData> options { get; set; } = new List<OptionData>();
		public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();

		// Choosing an option shows its text in the caption and tells the listeners; with no options nothing changes.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || options.Count == 0)
					return;
				m_Value = Math.Max(0, Math.Min(value, options.Count - 1));
				if (captionText != null)
					captionText.text = options[m_Value].text;
				onValueChanged.Invoke(m_Value);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		float m_Value;

		// Moving the bar scrolls the scroll rects it belongs to.
		public float value
		{
			get { return m_Value; }
			set
			{
				m_Value = Mathf.Clamp01(value);
				foreach (MonoBehaviour b in Engine.behaviours.ToArray())
					if (b is ScrollRect && ((ScrollRect)b).horizontalScrollbar == this && !b.destroyed)
						((ScrollRect)b).Scroll(0, m_Value);
			}
		}
	}

	// The scroll rect's own rectangle is the viewport; a normalized position of 0 puts the content's left (bottom)
	// edge at the viewport's, 1 its right (top) edge.
	public class ScrollRect : UIBehaviour
	{
		float m_Vertical = 1f;

		public RectTransform content { get; set; }
		public Scrollbar horizontalScrollbar { get; set; }

		public float verticalNormalizedPosition
		{
			get { return m_Vertical; }
			set { Scroll(1, value); }
		}

		internal void Scroll(int axis, float normalized)
		{
			if (axis == 1)
				m_Vertical = normalized;
			var view = transform as RectTransform;
			if (content == null || view == null)
				return;
			Rect v = view.worldRect, c = content.worldRect;
			float hidden = axis == 0 ? c.width - v.width : c.height - v.height;
			float offset = (axis == 0 ? v.x - c.x : v.y - c.y) - hidden * normalized;
			Vector3 p = content.position;
			content.position = axis == 0 ? new Vector3(p.x + offset, p.y, p.z) : new Vector3(p.x, p.y + offset, p.z);
		}
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public int constraintCount { get; set; } = 2;
	}

	public class Mask : UIBehaviour
	{
	}

	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
	}

	[Serializable]
	public class AnimationTriggers
	{
	}

	[Serializable]
	public struct ColorBlock
	{
	}

	[Serializable]
	public struct Navigation
	{
	}

	[Serializable]
	public struct SpriteState
	{
	}
}
