// Stand-in for the Unity 4 engine's built-in components and assets: Animation (clips of 0.25 s with
// their events), AudioSource, AudioClip, AudioListener, Collider, Renderer, Material, Texture and
// ParticleSystem. Nothing is drawn or heard: sounds print a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Component
	{
		public const float ClipLength = 0.25f;
		// The method sent to the object when a clip ends, by clip name (the clips' animation events).
		public static Dictionary<string, string> Events = new Dictionary<string, string>();
		[NonSerialized] string clip;
		[NonSerialized] float left;

		// Plays the clip, stopping the one playing; an inactive object plays nothing.
		public bool Play(string animation)
		{
			if (!gameObject.live) return false;
			clip = animation;
			left = ClipLength;
			return true;
		}
		public bool IsPlaying(string name) { return clip != null && clip == name; }
		public bool isPlaying { get { return clip != null; } }

		internal void Advance()
		{
			if (clip == null || (left -= Time.deltaTime) > 0f) return;
			string ended = clip;
			string method;
			clip = null;
			if (Events.TryGetValue(ended, out method)) gameObject.SendMessage(method);
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public void Play() { Engine.Print(name + " plays " + (clip ? clip.name : "no clip")); }
		public void Stop() { Engine.Print(name + " stops " + (clip ? clip.name : "no clip")); }
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Renderer : Component
	{
		// Each renderer, a copy's too, has its own material.
		[NonSerialized] Material instance;
		public Material material { get { return instance ?? (instance = new Material()); } }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	// A blank placeholder: only its name.
	public class Texture : Object { }

	public class ParticleSystem : Component
	{
		public void Play() { }
	}
}
