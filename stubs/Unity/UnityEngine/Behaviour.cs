// Stand-in for UnityEngine.Behaviour (Unity 4 API): a component that can be enabled; enabling and
// disabling it on an active object calls OnEnable and OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				EngineLoop.EnabledChanged(this);
			}
		}
	}
}
