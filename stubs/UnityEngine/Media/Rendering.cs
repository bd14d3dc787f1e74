// Stand-in for UnityEngine's renderers (Renderer, SpriteRenderer, MeshRenderer, MeshFilter), Sprite, Mesh, Material,
// TextMesh, Gradient and BoneWeight, and the UnityEngine.Rendering enums. Nothing is drawn: a renderer is its state,
// and its bounds are the box its sprite (or a unit mesh) covers at the object's position and scale.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		internal Vector2 size;

		internal Sprite() { }
	}

	public sealed class Material : Object
	{
	}

	public sealed class Mesh : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public int realtimeLightmapIndex { get; set; } = -1;
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public ReflectionProbeUsage reflectionProbeUsage { get; set; }
		public ShadowCastingMode shadowCastingMode { get; set; }
		public Vector4 lightmapScaleOffset { get; set; }
		public Vector4 realtimeLightmapScaleOffset { get; set; }

		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		// World-space box (rotation left out): the local size scaled by the object's scale, centred on its position.
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }

		internal override Vector3 LocalSize { get { return sprite == null ? Vector3.zero : (Vector3)sprite.size; } }
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public sealed class Gradient
	{
	}

	public struct GradientAlphaKey
	{
	}

	public struct GradientColorKey
	{
	}

	public struct BoneWeight
	{
	}
}

namespace UnityEngine.Rendering
{
	public enum ReflectionProbeUsage
	{
		Off = 0
	}

	public enum ShadowCastingMode
	{
		Off = 0
	}
}
