// Stand-in for UnityEngine.AudioClip (Unity 4 API): sound data that is not had here; a clip is a name
// and a length (0 for the resource loader's blank placeholder).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		[SerializeField]
		internal float m_Length;

		AudioClip()
		{
		}

		// In seconds.
		public float length
		{
			get { return m_Length; }
		}
	}
}
