// SHELL: signatures only, to be replaced by the area's real stand-in code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts { get; set; }
		public float alpha { get; set; }
	}

	public class CanvasRenderer : Component
	{
		public bool cull { get; set; }
		public bool hasPopInstruction { get; set; }
		public int materialCount { get; set; }
		public int popMaterialCount { get; set; }
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera a0, Vector3 a1) { return default(Vector2); }
	}
}
