// The engine's stand-in: renderers, materials, textures, text meshes, audio and animation that hold values (nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		internal byte[] data;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Shader shader;
		public int renderQueue = -1;
		internal Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset;
			shader = source.shader; renderQueue = source.renderQueue; floats = new Dictionary<string, float>(source.floats);
		}
		internal Material() { }
		public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
	}

	/// material and materials give this renderer its own copies on first use, as the engine does (a blank one if it has none).
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool ownMaterial, ownMaterials;
		public Material material
		{
			get { if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); ownMaterial = true; } return sharedMaterial; }
			set { sharedMaterial = value; ownMaterial = true; }
		}
		public Material[] materials
		{
			get { if (!ownMaterials) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); ownMaterials = true; } return sharedMaterials; }
			set { sharedMaterials = value; ownMaterials = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text = "";
		public TextAnchor anchor;
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// Records what it plays in played; isPlaying lasts the clip's length in real time (or until Stop when looping).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pitch = 1;
		public readonly List<AudioClip> played = new List<AudioClip>();
		bool playing; float startedAt;
		/// <summary>
		/// pitch does not change how long isPlaying stays true in this stub; in Unity a pitch of 2
		/// plays the clip in half its length.
		/// </summary>
		public bool isPlaying => playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length);
		public void Play() { played.Add(clip); playing = true; startedAt = Time.realtimeSinceStartup; }
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
		/// <summary>
		/// volumeScale is ignored in this stub; in Unity it scales the volume of the one-shot.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
		public void Stop() => playing = false;
		public void Pause() => playing = false;
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	/// A clip on an Animation: playing from Play until its length has passed in scaled time (looping ones until stopped).
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight = 1, speed = 1;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		internal float baseTime, startedAt;
		internal bool playing;
		public float length => clip == null ? 0 : clip.length;
		public float time
		{
			get => playing ? baseTime + (Time.time - startedAt) * speed : baseTime;
			set { baseTime = value; startedAt = Time.time; }
		}
		public float normalizedTime { get => length == 0 ? 0 : time / length; set => time = value * length; }
		/// <summary>
		/// Only Loop keeps a state playing past its length in this stub; in Unity PingPong also
		/// repeats, and ClampForever holds the last frame and never stops playing.
		/// </summary>
		internal bool isPlaying => playing && (wrapMode == WrapMode.Loop || (speed >= 0 ? time < length : time > 0));
	}

	public class Animation : Behaviour
	{
		internal List<AnimationState> states = new List<AnimationState>();
		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
		public bool isPlaying => states.Any(s => s.isPlaying);
		public void AddClip(AnimationClip clip, string newName) { states.RemoveAll(s => s.name == newName); states.Add(new AnimationState { name = newName, clip = clip }); }
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			if (st == null) return false;
			foreach (AnimationState s in states) if (s != st) s.playing = false;
			if (!st.isPlaying) st.time = st.speed < 0 ? st.length : 0;
			st.playing = st.enabled = true;
			return true;
		}
	}
}
