// Stand-in for UnityEngine's legacy Animation (Play runs a clip's state for its length of game time at its speed,
// backwards when the speed is negative), AnimationClip, AnimationState, and Animator (the parameters the game sets
// are kept for the host; the rest is plain state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		internal float length;

		internal AnimationClip() { }
	}

	public sealed class AnimationState
	{
		float timeValue;
		float speedValue = 1f;
		double playedAt = double.NaN;
		internal float lengthValue;

		public float length { get { return lengthValue; } }

		public float speed
		{
			get { return speedValue; }
			set
			{
				Rebase();
				speedValue = value;
			}
		}

		float Running { get { return timeValue + (float)(Time.timeValue - playedAt) * speedValue; } }

		internal bool playing
		{
			get
			{
				if (double.IsNaN(playedAt))
					return false;
				float t = Running;
				return speedValue > 0f ? t < lengthValue : speedValue < 0f ? t > 0f : true;
			}
		}

		// A state that has played to its end is stopped and rewound, as with Unity's default wrap mode.
		public float time
		{
			get
			{
				if (double.IsNaN(playedAt))
					return timeValue;
				return playing ? Running : 0f;
			}
			set
			{
				timeValue = value;
				if (!double.IsNaN(playedAt))
					playedAt = Time.timeValue;
			}
		}

		void Rebase()
		{
			if (double.IsNaN(playedAt))
				return;
			bool stillPlaying = playing;
			timeValue = time;
			playedAt = stillPlaying ? Time.timeValue : double.NaN;
		}

		internal void Play()
		{
			Rebase();
			playedAt = Time.timeValue;
		}

		internal void Stop()
		{
			Rebase();
			playedAt = double.NaN;
		}
	}

	public sealed class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states;

		public AnimationClip clip { get; set; }

		public bool isPlaying
		{
			get
			{
				if (states != null)
					foreach (AnimationState s in states.Values)
						if (s.playing)
							return true;
				return false;
			}
		}

		// The state of the animation's clip of that name, else null.
		public AnimationState this[string name]
		{
			get
			{
				if (states == null)
					states = new Dictionary<string, AnimationState>();
				AnimationState state;
				if (!states.TryGetValue(name, out state) && clip != null && clip.name == name)
					states[name] = state = new AnimationState { lengthValue = clip.length };
				return state;
			}
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states.Values)
				if (s != state)
					s.Stop();
			state.Play();
			return true;
		}
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0
	}

	public enum AnimatorUpdateMode
	{
		Normal = 0
	}

	public sealed class Animator : Behaviour
	{
		// Bools as last set; a trigger stays set (no state machine consumes it).
		[NonSerialized] internal Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		public bool applyRootMotion { get; set; }
		public bool fireEvents { get; set; } = true;
		public bool layersAffectMassCenter { get; set; }
		public bool linearVelocityBlending { get; set; }
		public bool logWarnings { get; set; } = true;
		public bool stabilizeFeet { get; set; }
		public float feetPivotActive { get; set; }
		public float playbackTime { get; set; }
		public float recorderStartTime { get; set; }
		public float recorderStopTime { get; set; }
		public float speed { get; set; } = 1f;
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public Quaternion bodyRotation { get; set; } = Quaternion.identity;
		public Quaternion rootRotation { get; set; } = Quaternion.identity;
		public Vector3 bodyPosition { get; set; }
		public Vector3 rootPosition { get; set; }

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetTrigger(string name)
		{
			parameters[name] = true;
		}
	}
}
