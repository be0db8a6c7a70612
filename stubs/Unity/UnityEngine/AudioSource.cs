// Stand-in for UnityEngine.AudioSource (Unity 4 API): a plain holder of its clip and settings; nothing
// is heard. A started clip counts as playing until Stop, or until its length has passed (real time)
// when it does not loop.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip m_Clip;
		[SerializeField]
		float m_Volume = 1f;
		[SerializeField]
		float m_Pitch = 1f;
		[SerializeField]
		bool m_Loop;
		[SerializeField]
		bool m_Mute;
		[SerializeField]
		bool m_PlayOnAwake = true;
		bool m_Playing;
		bool m_Paused;
		float m_StartTime;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public bool mute
		{
			get { return m_Mute; }
			set { m_Mute = value; }
		}

		// Kept only: the stand-in's loop wakes MonoBehaviours alone, so nothing plays on awake.
		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused || m_Clip == null)
					return false;
				return m_Loop || Time.realtimeSinceStartup - m_StartTime < m_Clip.length;
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_Paused = false;
			m_StartTime = Time.realtimeSinceStartup;
		}

		public void Play(ulong delay)
		{
			Play();
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
		}

		public void Pause()
		{
			m_Paused = m_Playing;
		}

		// A one-shot does not change the source's own clip or state.
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}
}
