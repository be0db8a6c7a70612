// Stand-in for UnityEngine.Animation (Unity 4 API): a plain holder of what was last played; there are
// no clips here, so a started animation counts as playing until Stop, and it enumerates no states.
using System.Collections;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField]
		bool m_PlayAutomatically = true;
		bool m_Playing;
		string m_Current;

		// Kept only: the stand-in's loop wakes MonoBehaviours alone, so nothing plays on awake.
		public bool playAutomatically
		{
			get { return m_PlayAutomatically; }
			set { m_PlayAutomatically = value; }
		}

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public bool IsPlaying(string name)
		{
			return m_Playing && m_Current == name;
		}

		// The default clip.
		public bool Play()
		{
			return Play(null);
		}

		public bool Play(string animation)
		{
			m_Playing = true;
			m_Current = animation;
			return true;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Stop(string name)
		{
			if (m_Current == name)
				m_Playing = false;
		}

		// Back to the start: nothing to move without clips.
		public void Rewind()
		{
		}

		public void Rewind(string name)
		{
		}

		public IEnumerator GetEnumerator()
		{
			return new object[0].GetEnumerator();
		}
	}
}
