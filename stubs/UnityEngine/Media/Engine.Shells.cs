// SHELL: signatures only, to be replaced by the area's real stand-in code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool isPlaying { get; set; }
		public bool Play(string a0) { return default(bool); }
		public AnimationClip clip { get; set; }
		// ?? UnityEngine.AnimationState this[string] {prop}
	}

	public class AnimationClip : Object
	{

	}

	public class AnimationState
	{
		public float length { get; set; }
		public float speed { get; set; }
		public float time { get; set; }
	}

	public class Animator : Behaviour
	{
		public bool applyRootMotion { get; set; }
		public bool fireEvents { get; set; }
		public bool layersAffectMassCenter { get; set; }
		public bool linearVelocityBlending { get; set; }
		public bool logWarnings { get; set; }
		public bool stabilizeFeet { get; set; }
		public float feetPivotActive { get; set; }
		public float playbackTime { get; set; }
		public float recorderStartTime { get; set; }
		public float recorderStopTime { get; set; }
		public float speed { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public Quaternion bodyRotation { get; set; }
		public Quaternion rootRotation { get; set; }
		public Vector3 bodyPosition { get; set; }
		public Vector3 rootPosition { get; set; }
		public void SetBool(string a0, bool a1) { }
		public void SetTrigger(string a0) { }
	}

	public enum AnimatorCullingMode
	{
		None
	}

	public enum AnimatorUpdateMode
	{
		None
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public enum AudioRolloffMode
	{
		None
	}

	public class AudioSource : Behaviour
	{
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool isPlaying { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; }
		public bool spatialize { get; set; }
		public float dopplerLevel { get; set; }
		public float maxDistance { get; set; }
		public float minDistance { get; set; }
		public float panStereo { get; set; }
		public float pitch { get; set; }
		public float reverbZoneMix { get; set; }
		public float spatialBlend { get; set; }
		public float spread { get; set; }
		public float time { get; set; }
		public float volume { get; set; }
		public int priority { get; set; }
		public int timeSamples { get; set; }
		public AudioClip clip { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
		public void Play() { }
		public void PlayOneShot(AudioClip a0, float a1) { }
		public void PlayOneShot(AudioClip a0) { }
		public void Stop() { }
	}

	public enum AudioVelocityUpdateMode
	{
		None
	}

	public struct BoneWeight
	{

	}

	public static class Cursor
	{
		public static bool visible { get; set; }
		public static void SetCursor(Texture2D a0, Vector2 a1, CursorMode a2) { }
	}

	public enum CursorMode
	{
		Auto
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 a0, Vector3 a1) { }
	}

	public class Gradient
	{

	}

	public struct GradientAlphaKey
	{

	}

	public struct GradientColorKey
	{

	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static bool Button(Rect a0, string a1) { return default(bool); }
		public static Rect Window(int a0, Rect a1, GUI.WindowFunction a2, string a3) { return default(Rect); }
		public static void Label(Rect a0, string a1, GUIStyle a2) { }
	}

	public class GUIStyle
	{
		public GUIStyle() { }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public static class ImageConversion
	{
		public static byte[] EncodeToPNG(Texture2D a0) { return default(byte[]); }
	}

	public class Material : Object
	{

	}

	public class Mesh : Object
	{

	}

	public class MeshFilter : Component
	{

	}

	public class MeshRenderer : Renderer
	{

	}

	public class Renderer : Component
	{
		public bool enabled { get; set; }
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }
		public int lightmapIndex { get; set; }
		public int realtimeLightmapIndex { get; set; }
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public Bounds bounds { get; set; }
		public ReflectionProbeUsage reflectionProbeUsage { get; set; }
		public ShadowCastingMode shadowCastingMode { get; set; }
		public Vector4 lightmapScaleOffset { get; set; }
		public Vector4 realtimeLightmapScaleOffset { get; set; }
	}

	public class Sprite : Object
	{

	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; }
		public Sprite sprite { get; set; }
	}

	public enum TextAnchor
	{
		UpperLeft
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Texture : Object
	{

	}

	public class Texture2D : Texture
	{
		public Texture2D(int a0, int a1, TextureFormat a2, bool a3) { }
		public Texture2D(int a0, int a1) { }
		public void Apply() { }
		public void ReadPixels(Rect a0, int a1, int a2) { }
	}

	public enum TextureFormat
	{
		RGB24
	}
}
namespace UnityEngine
{
	static class ScreenImage
	{
		internal static void Capture(string filename) { }
	}
}
