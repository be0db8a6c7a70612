// Replacement for PlayMaker's FsmBool (HutongGames.PlayMaker API): a bool variable of a state
// machine, or an action's bool literal (made from a bool by implicit conversion, or by a cast).
using System;

namespace HutongGames.PlayMaker
{
	public class FsmBool : NamedVariable
	{
		bool m_Value;

		public bool Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		internal override Type ValueType
		{
			get { return typeof(bool); }
		}

		internal override object RawValue
		{
			get { return m_Value; }
			set { m_Value = value != null && (bool)value; }
		}

		public static implicit operator FsmBool(bool value)
		{
			FsmBool v = new FsmBool();
			v.m_Value = value;
			return v;
		}
	}
}
