// Stand-in for UnityEngine.Canvas, CanvasGroup, CanvasRenderer and RectTransformUtility. Canvases are overlay
// canvases: their RectTransforms are in screen pixels. Nothing is drawn; these keep the state the game reads.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		// No layout to rebuild: positions are always up to date.
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		float m_Alpha = 1f;

		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool blocksRaycasts { get; set; } = true;
	}

	public sealed class CanvasRenderer : Component
	{
		public bool cull { get; set; }
		public bool hasPopInstruction { get; set; }
		public int materialCount { get; set; }
		public int popMaterialCount { get; set; }
	}

	public static class RectTransformUtility
	{
		// An overlay canvas (no camera) is in screen pixels already; otherwise the camera projects the point.
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null)
				return new Vector2(worldPoint.x, worldPoint.y);
			return cam.WorldToScreenPoint(worldPoint);
		}
	}
}
