// SHELL: signatures only, to be replaced by the area's real stand-in code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
	public class AnimationTriggers
	{

	}

	public class Button : Selectable
	{

	}

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution { get; set; }
	}

	public struct ColorBlock
	{

	}

	public class Dropdown : Selectable
	{
		public int value { get; set; }
		public Text captionText { get; set; }
	}

	public class Graphic : UIBehaviour
	{
		public Color color { get; set; }
		public RectTransform rectTransform { get; set; }
		public void CrossFadeAlpha(float a0, float a1, bool a2) { }
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public int constraintCount { get; set; }
	}

	public class Image : MaskableGraphic
	{
		public float fillAmount { get; set; }
		public Sprite sprite { get; set; }
		public void SetNativeSize() { }
	}

	public class InputField : Selectable
	{
		public bool isFocused { get; set; }
		public string text { get; set; }
		public void ActivateInputField() { }
	}

	public class Mask : UIBehaviour
	{

	}

	public struct Navigation
	{

	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public void SetNativeSize() { }
	}

	public class Scrollbar : Selectable
	{
		public float value { get; set; }
	}

	public class ScrollRect : UIBehaviour
	{
		public float verticalNormalizedPosition { get; set; }
		public RectTransform content { get; set; }
		public Scrollbar horizontalScrollbar { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; }
		public void Select() { }
	}

	public struct SpriteState
	{

	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; }
	}

	public class Toggle : Selectable
	{

	}
}
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}
namespace UnityEngine.UI
{
	public class MaskableGraphic : Graphic { }
}
