// Replacement for PlayMaker's FsmGameObject (HutongGames.PlayMaker API): a variable of a state
// machine that holds a GameObject; null when it holds none.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmGameObject : NamedVariable
	{
		GameObject m_Value;

		public GameObject Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		internal override Type ValueType
		{
			get { return typeof(GameObject); }
		}

		internal override object RawValue
		{
			get { return m_Value; }
			set { m_Value = value as GameObject; }
		}
	}
}
