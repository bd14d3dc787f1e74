// Stand-in for the ProCamera2D asset (Com.LuisPedroFonseca.ProCamera2D): the camera follows the average position of
// its targets (influences, offsets and durations are not used) with the follow smoothness and overall offset;
// the pan-and-zoom switches and a camera shake.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum MovementAxis
	{
		XY,
		XZ,
		YZ
	}

	[System.Serializable]
	public class CameraTarget
	{
		public Transform TargetTransform;
	}

	public class ProCamera2D : MonoBehaviour
	{
		public List<CameraTarget> CameraTargets = new List<CameraTarget>();
		public float HorizontalFollowSmoothness = 0.15f;
		public float VerticalFollowSmoothness = 0.15f;
		public Vector2 OverallOffset;

		public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
		{
			var target = new CameraTarget { TargetTransform = targetTransform };
			CameraTargets.Add(target);
			return target;
		}

		public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
		{
			CameraTargets.RemoveAll(t => t.TargetTransform == targetTransform);
		}

		public void RemoveAllCameraTargets(float duration = 0f)
		{
			CameraTargets.Clear();
		}

		// Moves towards the targets' average position plus OverallOffset, a smoothness of 0 snapping to it; z stays.
		void LateUpdate()
		{
			float x = 0f, y = 0f;
			int count = 0;
			foreach (CameraTarget t in CameraTargets)
			{
				if (t.TargetTransform == null)
					continue;
				x += t.TargetTransform.position.x;
				y += t.TargetTransform.position.y;
				count++;
			}
			if (count == 0)
				return;
			Vector3 p = transform.position;
			p.x += (x / count + OverallOffset.x - p.x) * Follow(HorizontalFollowSmoothness);
			p.y += (y / count + OverallOffset.y - p.y) * Follow(VerticalFollowSmoothness);
			transform.position = p;
		}

		static float Follow(float smoothness)
		{
			return smoothness <= 0f ? 1f : Mathf.Clamp(Time.deltaTime / smoothness, 0f, 1f);
		}
	}

	public class ProCamera2DPanAndZoom : MonoBehaviour
	{
		public bool AllowZoom = true;
		public bool setUpStart;
	}

	// Shakes the camera for a moment: a dying sideways and up-down jolt each frame, undone the next frame.
	public class ProCamera2DShake : MonoBehaviour
	{
		public void Shake()
		{
			StartCoroutine(Shaking());
		}

		IEnumerator Shaking()
		{
			for (int i = 0; i < 15; i++)
			{
				float size = 0.3f * (15 - i) / 15f * (i % 2 == 0 ? 1f : -1f);
				var jolt = new Vector3(size, size * 0.5f, 0f);
				transform.position += jolt;
				yield return null;
				transform.position -= jolt;
			}
		}
	}
}
