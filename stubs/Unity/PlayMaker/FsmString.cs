// Replacement for PlayMaker's FsmString (HutongGames.PlayMaker API): a string variable of a state
// machine, or an action's string literal (made from a string by implicit conversion). Never null:
// a null is kept as the empty string.
using System;

namespace HutongGames.PlayMaker
{
	public class FsmString : NamedVariable
	{
		string m_Value = "";

		public string Value
		{
			get { return m_Value; }
			set { m_Value = value ?? ""; }
		}

		internal override Type ValueType
		{
			get { return typeof(string); }
		}

		internal override object RawValue
		{
			get { return m_Value; }
			set { m_Value = value == null ? "" : value.ToString(); }
		}

		public static implicit operator FsmString(string value)
		{
			FsmString v = new FsmString();
			v.Value = value;
			return v;
		}
	}
}
