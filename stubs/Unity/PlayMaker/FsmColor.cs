// Replacement for PlayMaker's FsmColor (HutongGames.PlayMaker API): a colour variable of a state
// machine, or an action's colour literal (made from a Color by implicit conversion).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmColor : NamedVariable
	{
		Color m_Value;

		public Color Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		internal override Type ValueType
		{
			get { return typeof(Color); }
		}

		internal override object RawValue
		{
			get { return m_Value; }
			set { m_Value = value == null ? default(Color) : (Color)value; }
		}

		public static implicit operator FsmColor(Color value)
		{
			FsmColor v = new FsmColor();
			v.m_Value = value;
			return v;
		}
	}
}
