// Stand-in for UnityEngine.Camera: an orthographic camera looking along +z, centred on its position, orthographicSize
// world units from the centre to the top of the Screen.width x Screen.height pixels.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.LiveObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is Camera && !c.destroyed && ((Camera)c).enabledValue)
								return (Camera)c;
				return null;
			}
		}

		float unitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float u = unitsPerPixel;
			return new Vector3(c.x + (position.x - Screen.width * 0.5f) * u, c.y + (position.y - Screen.height * 0.5f) * u, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float u = unitsPerPixel;
			return new Vector3((position.x - c.x) / u + Screen.width * 0.5f, (position.y - c.y) / u + Screen.height * 0.5f, position.z - c.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
		}
	}
}
