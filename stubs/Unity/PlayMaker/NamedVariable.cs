// Replacement for PlayMaker's NamedVariable (HutongGames.PlayMaker API): the base of the Fsm variable
// types. A variable has a name when it belongs to a machine (declared in its file) and none when it
// holds an action's own literal. An action field bound to a machine variable holds the machine's
// own instance, so every action that binds the name reads and writes the same value.
using System;

namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable
	{
		string m_Name = "";

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value ?? ""; }
		}

		// The type of Value; the state machine loader reads literals of this type.
		internal abstract Type ValueType { get; }

		// Value as an object, for the state machine loader.
		internal abstract object RawValue { get; set; }

		public override string ToString()
		{
			object value = RawValue;
			return value == null ? "None" : value.ToString();
		}
	}
}
