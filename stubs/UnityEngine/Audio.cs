// Stand-in for the Unity engine (UnityEngine): AudioSource, AudioClip, AudioListener and ParticleSystem.
// They keep their settings and their playing state; no sound is made, no particle drawn.
using System;

namespace UnityEngine
{
	/// A clip: a name and a length (placeholder sound, no samples).
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// Plays silently: isPlaying holds from Play until the clip's length has passed (for ever when looping), or Stop.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		bool playing;
		double startedAt;
		float startOffset;

		float Played { get { return (float)((Time.unscaledD - startedAt) * Math.Abs(pitch)) + startOffset; } }
		public bool isPlaying
		{
			get { return playing && (loop || clip == null || clip.length <= 0f || Played < clip.length); }
		}
		public float time
		{
			get { return !playing ? startOffset : clip == null || clip.length <= 0f ? 0f : Played % clip.length; }
			set { startOffset = value; startedAt = Time.unscaledD; }
		}
		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			playing = true;
			startedAt = Time.unscaledD;
			startOffset = 0f;
		}
		public void Stop() { playing = false; startOffset = 0f; }
		/// A one-shot sound does not change the source's clip or state.
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	/// Keeps its settings; Play/Stop change only its state.
	public class ParticleSystem : Component
	{
		public float startLifetime { get; set; } = 5f;
		public float emissionRate { get; set; } = 10f;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public void Play(bool withChildren = true) { playing = true; if (withChildren) ForChildren(p => p.Play(false)); }
		public void Stop(bool withChildren = true) { playing = false; if (withChildren) ForChildren(p => p.Stop(false)); }
		/// No particles are alive here, so there is nothing to clear.
		public void Clear(bool withChildren = true) { }
		void ForChildren(Action<ParticleSystem> a) { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p); }
	}
}
