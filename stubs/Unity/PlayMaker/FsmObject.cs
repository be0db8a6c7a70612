// Replacement for PlayMaker's FsmObject (HutongGames.PlayMaker API): a variable of a state machine
// that holds any engine object (a component, a GameObject, an asset); null when it holds none.
using System;

namespace HutongGames.PlayMaker
{
	public class FsmObject : NamedVariable
	{
		UnityEngine.Object m_Value;

		public UnityEngine.Object Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		internal override Type ValueType
		{
			get { return typeof(UnityEngine.Object); }
		}

		internal override object RawValue
		{
			get { return m_Value; }
			set { m_Value = value as UnityEngine.Object; }
		}
	}
}
