// Replacement for PlayMaker's FsmFloat (HutongGames.PlayMaker API): a float variable of a state
// machine, or an action's float literal (made from a float, or an int, by implicit conversion).
using System;

namespace HutongGames.PlayMaker
{
	public class FsmFloat : NamedVariable
	{
		float m_Value;

		public float Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		internal override Type ValueType
		{
			get { return typeof(float); }
		}

		internal override object RawValue
		{
			get { return m_Value; }
			set { m_Value = value == null ? 0f : Convert.ToSingle(value); }
		}

		public static implicit operator FsmFloat(float value)
		{
			FsmFloat v = new FsmFloat();
			v.m_Value = value;
			return v;
		}
	}
}
