// Stand-in for Unity 4's particles (Shuriken ParticleSystem and the legacy ParticleEmitter,
// ParticleAnimator, ParticleRenderer): they keep their settings and whether they emit; nothing is drawn.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component, IEngineTicking
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public Color startColor = Color.white;
		public float startDelay;
		public float emissionRate = 10f;
		public float playbackSpeed = 1f;
		public bool enableEmission = true;
		public int maxParticles = 1000;
		float timeValue;
		bool playing;
		bool paused;
		bool autoPlayed;

		public float time { get { return timeValue; } set { timeValue = value; } }
		public bool isPlaying { get { AutoPlay(); return playing && !paused; } }
		public bool isStopped { get { return !playing; } }
		public bool isPaused { get { return paused; } }
		public int particleCount { get { return playing ? 1 : 0; } }

		void AutoPlay()
		{
			if (!autoPlayed) { autoPlayed = true; if (playOnAwake) playing = true; }
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren) { autoPlayed = true; playing = true; paused = false; timeValue = 0f; EachChild(withChildren, p => p.Play(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { autoPlayed = true; playing = false; paused = false; EachChild(withChildren, p => p.Stop(false)); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (playing) paused = true; EachChild(withChildren, p => p.Pause(false)); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { timeValue = 0f; }
		public void Emit(int count) { autoPlayed = true; }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
		public void Simulate(float t) { timeValue += t; }

		void EachChild(bool withChildren, System.Action<ParticleSystem> act)
		{
			if (!withChildren) return;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
				if (!ReferenceEquals(p, this)) act(p);
		}

		void IEngineTicking.Tick()
		{
			AutoPlay();
			if (!playing || paused) return;
			timeValue += Time.deltaTime * playbackSpeed;
			if (!loop && timeValue >= duration + startLifetime) playing = false;
		}
	}

	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
		public float startEnergy;
		public float size;
		public float rotation;
		public Color color;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
		public Vector3 rndVelocity;
		public bool useWorldSpace;
		public bool enabled = true;
		public Particle[] particles = new Particle[0];
		public int particleCount { get { return particles.Length; } }
		public void Emit() { }
		public void Emit(int count) { }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { }
		public void ClearParticles() { particles = new Particle[0]; }
	}

	public sealed class EllipsoidParticleEmitter : ParticleEmitter { public Vector3 ellipsoid = Vector3.one; }

	public sealed class ParticleAnimator : Component
	{
		public bool autodestruct;
		public bool doesAnimateColor = true;
		public Color[] colorAnimation = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white };
		public Vector3 force;
		public Vector3 rndForce;
		public float damping = 1f;
		public float sizeGrow;
	}

	public sealed class ParticleRenderer : Renderer
	{
		public float maxParticleSize = 0.25f;
		public float lengthScale = 2f;
		public float velocityScale;
	}
}
