// Stand-in for UnityEngine.ParticleSystem (Unity 4 API): a plain holder of its play state; no particles
// are made. Play and Stop reach the particle systems of the children too, as in Unity.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[SerializeField]
		bool m_PlayOnAwake = true;
		[SerializeField]
		bool m_Loop = true;
		[SerializeField]
		float m_Duration = 5f;
		bool m_Playing;
		bool m_Paused;

		// Kept only: the stand-in's loop wakes MonoBehaviours alone, so nothing plays on awake.
		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public float duration
		{
			get { return m_Duration; }
		}

		public bool isPlaying
		{
			get { return m_Playing && !m_Paused; }
		}

		public bool isPaused
		{
			get { return m_Paused; }
		}

		public bool isStopped
		{
			get { return !m_Playing; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Affected(withChildren))
			{
				p.m_Playing = true;
				p.m_Paused = false;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Affected(withChildren))
			{
				p.m_Playing = false;
				p.m_Paused = false;
			}
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem p in Affected(withChildren))
				p.m_Paused = p.m_Playing;
		}

		// No particles to remove.
		public void Clear()
		{
		}

		public void Clear(bool withChildren)
		{
		}

		ParticleSystem[] Affected(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}
}
