// Replacement for PlayMaker's FsmInt (HutongGames.PlayMaker API): an int variable of a state machine,
// or an action's int literal (made from an int by implicit conversion).
using System;

namespace HutongGames.PlayMaker
{
	public class FsmInt : NamedVariable
	{
		int m_Value;

		public int Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		internal override Type ValueType
		{
			get { return typeof(int); }
		}

		internal override object RawValue
		{
			get { return m_Value; }
			set { m_Value = value == null ? 0 : Convert.ToInt32(value); }
		}

		public static implicit operator FsmInt(int value)
		{
			FsmInt v = new FsmInt();
			v.m_Value = value;
			return v;
		}
	}
}
