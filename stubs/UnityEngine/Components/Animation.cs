// Stand-in for Unity 4's legacy animation: an Animation plays a clip for the length it was given
// (a clip of no length ends at once); nothing moves. AnimationState keeps the values the game sets.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

	public sealed class AnimationClip : Object
	{
		public float lengthValue;
		public float frameRate = 30f;
		public WrapMode wrapMode;
		public float length { get { return lengthValue; } }

		public static AnimationClip Create(string name, float length)
		{
			AnimationClip c = new AnimationClip();
			c.name = name;
			c.lengthValue = length;
			return c;
		}
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists) { return !ReferenceEquals(exists, null); }
	}

	public sealed class AnimationState : TrackedReference
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0f ? speed / length : speed; } set { speed = value * length; } }
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
		public void RemoveMixingTransform(Transform mix) { }
	}

	public sealed class Animation : Behaviour, IEnumerable, IEngineTicking
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;
		public AnimationCullingType cullingType;
		public AnimationClip[] clips = new AnimationClip[0];
		[System.NonSerialized] List<AnimationState> states;
		[System.NonSerialized] bool autoPlayed;

		List<AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new List<AnimationState>();
					if (clip != null) StateFor(clip, clip.name);
					foreach (AnimationClip c in clips) if (c != null) StateFor(c, c.name);
				}
				return states;
			}
		}

		AnimationState StateFor(AnimationClip c, string name)
		{
			foreach (AnimationState s in States) if (s.name == name) return s;
			AnimationState st = new AnimationState();
			st.clip = c;
			st.name = name;
			st.wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
			states.Add(st);
			return st;
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in States) if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		void OnEnable()
		{
			if (playAutomatically && !autoPlayed && clip != null) { autoPlayed = true; Play(); }
		}

		public void AddClip(AnimationClip clip, string newName) { StateFor(clip, newName); }
		public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); }
		public int GetClipCount() { return States.Count; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in States)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
			s.enabled = true;
			s.weight = 1f;
			s.time = 0f;
			if (s.length <= 0f && !Loops(s)) s.enabled = false;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation); }

		public AnimationState PlayQueued(string animation)
		{
			if (!isPlaying) Play(animation);
			else queued = animation;
			return this[animation];
		}

		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation); }
		[System.NonSerialized] string queued;

		public void Blend(string animation) { Play(animation); }
		public void Blend(string animation, float targetWeight) { Play(animation); }
		public void Blend(string animation, float targetWeight, float fadeLength) { Play(animation); }

		public void Stop()
		{
			foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		public void Rewind() { foreach (AnimationState s in States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
		public void Sample() { }
		public void SyncLayer(int layer) { }

		static bool Loops(AnimationState s) { return s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever; }

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		void IEngineTicking.Tick()
		{
			bool ended = false;
			foreach (AnimationState s in States)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if (Loops(s)) continue;
				if (s.speed >= 0f ? s.time >= s.length : s.time <= 0f) { s.enabled = false; ended = true; }
			}
			if (ended && queued != null && !isPlaying)
			{
				string next = queued;
				queued = null;
				Play(next);
			}
		}
	}

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
		public float floatParameter;
		public int intParameter;
		public string stringParameter;
	}
}
