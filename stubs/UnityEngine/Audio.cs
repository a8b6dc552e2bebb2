// Stand-in for the Unity engine: audio, animation and particles; they record their state, nothing plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char ch in name ?? "") hash = (hash ^ ch) * 16777619;
				return hash;
			}
		}

		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
		public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
		public void SetTrigger(int id) { parameters[id] = true; }

		public void StartPlayback() { }
		public void StopPlayback() { }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		/// <summary>
		/// SetFloat returns true for any name in this stub, where Unity returns false when the
		/// mixer exposes no parameter of that name; GetFloat only finds names set here before.
		/// </summary>
		public bool SetFloat(string name, float value) { floats[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return floats.TryGetValue(name, out value); }
	}
}
