// Stand-in for UnityEngine.AudioClip and AudioSource: no sound device; a source plays its clip for the clip's length
// of game time (looping: until stopped), PlayOneShot sounds count as playing too; the rest is plain state.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float lengthValue;

		internal AudioClip() { }

		public float length { get { return lengthValue; } }
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0
	}

	public enum AudioVelocityUpdateMode
	{
		Auto = 0
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip clipValue;
		[NonSerialized] double playedAt = double.NaN;
		[NonSerialized] float position;
		[NonSerialized] double oneShotsEnd = double.NegativeInfinity;

		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool spatialize { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float minDistance { get; set; } = 1f;
		public float panStereo { get; set; }
		public float pitch { get; set; } = 1f;
		public float reverbZoneMix { get; set; } = 1f;
		public float spatialBlend { get; set; }
		public float spread { get; set; }
		public float volume { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public int timeSamples { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }

		// Changing the clip stops what the source was playing, as Unity does.
		public AudioClip clip
		{
			get { return clipValue; }
			set
			{
				if (!ReferenceEquals(value, clipValue))
				{
					playedAt = double.NaN;
					position = 0f;
				}
				clipValue = value;
			}
		}

		bool Started { get { return !double.IsNaN(playedAt); } }
		float Elapsed { get { return position + (float)(Time.timeValue - playedAt); } }
		bool ClipPlaying { get { return Started && clipValue != null && (loop || Elapsed < clipValue.length); } }

		public bool isPlaying { get { return ClipPlaying || Time.timeValue < oneShotsEnd - 1e-6; } }

		// The playback position: game time since Play (plus where it started); when stopped, where Play will start.
		public float time
		{
			get
			{
				if (!Started)
					return position;
				if (!ClipPlaying)
					return 0f;
				return loop && clipValue.length > 0f ? Elapsed % clipValue.length : Elapsed;
			}
			set
			{
				Settle();
				position = value;
				if (Started)
					playedAt = Time.timeValue;
			}
		}

		// A clip that has played to its end leaves the source stopped.
		void Settle()
		{
			if (Started && !ClipPlaying)
			{
				playedAt = double.NaN;
				position = 0f;
			}
		}

		bool CanPlay()
		{
			if (enabledValue && gameObject != null && gameObject.activeInHierarchy)
				return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		public void Play()
		{
			if (clipValue == null || !CanPlay())
				return;
			Settle();
			if (Started)
				position = 0f;
			playedAt = Time.timeValue;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				Debug.LogError("PlayOneShot was called with a null AudioClip.");
				return;
			}
			if (CanPlay())
				oneShotsEnd = Math.Max(oneShotsEnd, Time.timeValue + clip.length);
		}

		// Stops the clip and the one-shot sounds.
		public void Stop()
		{
			playedAt = double.NaN;
			position = 0f;
			oneShotsEnd = double.NegativeInfinity;
		}
	}
}

// The game's files name this namespace (using UnityEngine.Audio) and use nothing from it.
namespace UnityEngine.Audio
{
	static class AudioNamespace
	{
	}
}
