// Stand-in for UnityEngine.Animator (Unity 4 API): a plain holder of the parameters set on it; there
// is no state machine to consume a trigger, so it stays set until ResetTrigger.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

		public void SetTrigger(string name)
		{
			m_Bools[name] = true;
		}

		public void ResetTrigger(string name)
		{
			m_Bools[name] = false;
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		// Reads a bool or a trigger.
		public bool GetBool(string name)
		{
			bool value;
			return m_Bools.TryGetValue(name, out value) && value;
		}
	}
}
