// The host's part for media (used only by the example and tests): the assets a scene or Resources holds (audio clips,
// sprites, animation clips, which the game cannot make), and what the game told an Animator.
namespace UnityEngine.Hosting
{
	public static partial class Host
	{
		public static AudioClip MakeAudioClip(string name, float length)
		{
			return new AudioClip { name = name, lengthValue = length };
		}

		// A sprite covering width x height world units (what a SpriteRenderer's bounds show).
		public static Sprite MakeSprite(string name, float width = 1f, float height = 1f)
		{
			return new Sprite { name = name, size = new Vector2(width, height) };
		}

		public static AnimationClip MakeAnimationClip(string name, float length)
		{
			return new AnimationClip { name = name, length = length };
		}

		// True when the game set that bool parameter to true or set that trigger.
		public static bool AnimatorParameter(Animator animator, string name)
		{
			bool value;
			return animator.parameters.TryGetValue(name, out value) && value;
		}

		// The text of the last GUI.Label the game drew (an OnGUI label), null before any.
		public static string GuiLabel { get { return GUI.lastLabel; } }

		static partial void ResetMedia()
		{
			GUI.lastLabel = null;
			Cursor.Reset();
			Gizmos.color = Color.white;
		}
	}
}
