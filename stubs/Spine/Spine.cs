// Stand-in for the Spine runtime (Spine, Spine.Unity): SkeletonAnimation keeps the animation name and the settings the
// game's ES2 types save; SkeletonUtility and the [SpineAnimation] attribute only exist. Nothing is drawn or animated.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public string AnimationName;
		public bool loop;
		public float timeScale = 1f;
		public string initialSkinName;
		public string[] separatorSlotNames = new string[0];
		public float zSpacing;
		public bool renderMeshes = true;
		public bool immutableTriangles;
		public bool pmaVertexColors = true;
		public bool calculateNormals;
		public bool calculateTangents;
		public bool logErrors;
		public bool disableRenderingOnOverride = true;
		public bool valid;
	}

	public class SkeletonUtility : MonoBehaviour
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : Attribute
	{
	}
}
