// A stand-in for Unity: renderers, colliders, cameras, animations, sounds and particle systems.
// Nothing is drawn or heard; each keeps the state and the play time that the scripts read.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		Material ownMaterial;

		public bool enabled = true;

		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material()); }
			set { ownMaterial = value; }
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>One world unit is one screen pixel; Render draws the phone camera's picture, scaled,
	/// into the target texture.</summary>
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public int cullingMask = -1;

		public static Camera main
		{
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

		public void Render()
		{
			Texture2D picture = Engine.cameraPicture;
			if (targetTexture == null || picture == null)
				return;
			for (int y = 0; y < targetTexture.height; y++)
			{
				for (int x = 0; x < targetTexture.width; x++)
				{
					targetTexture.SetPixel(x, y, picture.GetPixel(x * picture.width / targetTexture.width, y * picture.height / targetTexture.height));
				}
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public enum QueueMode { CompleteOthers = 0 }

	public enum PlayMode { StopSameLayer = 0 }

	public class AnimationClip : Object
	{
		public float length { get; }

		public AnimationClip(float length) { this.length = length; }
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float time;
		public bool enabled;
		public WrapMode wrapMode;
	}

	/// <summary>The clip added first is the one Play() starts. A clip that is not looping stops at
	/// its length; a queued one starts once nothing else plays.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<AnimationState> queued = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, length = clip.length });
		}

		public bool Play() { return Play(states[0].name); }

		/// <summary>Stops the others; a clip already playing goes on without rewinding.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState other in states.Where(s => s != state))
				Rewind(other);
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
			queued.Clear();
			states.ForEach(Rewind);
		}

		public void Stop(string animation) { Rewind(this[animation]); }

		public bool IsPlaying(string animation) { return this[animation].enabled; }

		/// <summary>Starts the clip once nothing else plays; the fade is not modelled.</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			AnimationState state = this[animation];
			queued.Add(state);
			return state;
		}

		static void Rewind(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in states.Where(s => s.enabled))
			{
				state.time += deltaTime;
				if (state.time >= state.length)
				{
					if (state.wrapMode == WrapMode.Loop)
						state.time -= state.length;
					else
						Rewind(state);
				}
			}
			if (queued.Count > 0 && !states.Any(s => s.enabled))
			{
				queued[0].enabled = true;
				queued.RemoveAt(0);
			}
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays for the clip's length, or on and on while looping.</summary>
	public class AudioSource : Behaviour
	{
		bool playing;
		float time;

		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null;
			time = 0f;
		}

		public void Stop() { playing = false; }

		internal void Advance(float deltaTime)
		{
			time += deltaTime;
			if (playing && !loop && time >= clip.length)
				playing = false;
		}
	}

	/// <summary>Plays from the start, as a system set to play on awake does; no particles are kept.</summary>
	public class ParticleSystem : Component
	{
		bool playing = true;
		bool stopped;

		public bool isPlaying { get { return playing; } }

		public bool isStopped { get { return stopped; } }

		public void Play()
		{
			playing = true;
			stopped = false;
		}

		public void Stop()
		{
			playing = false;
			stopped = true;
		}

		public void Clear() { }
	}
}
