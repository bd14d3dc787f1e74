// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, TextAnchor), Gizmos and Cursor:
// nothing is drawn and nothing is clicked (GUI.Button is never pressed); the last label's text is kept for the host;
// Cursor and the styles keep their state.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0
	}

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public sealed class GUIStyle
	{
		public GUIStyle() { }

		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		// The window's contents are laid out once per call, as in each OnGUI pass; it is never dragged.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}

		internal static string lastLabel;

		public static void Label(Rect position, string text, GUIStyle style)
		{
			lastLabel = text;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}

	public enum CursorMode
	{
		Auto = 0
	}

	public static class Cursor
	{
		internal static Texture2D texture;
		internal static Vector2 hotspot;

		public static bool visible { get; set; } = true;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			Cursor.texture = texture;
			Cursor.hotspot = hotspot;
		}

		internal static void Reset()
		{
			visible = true;
			texture = null;
			hotspot = Vector2.zero;
		}
	}
}
