// Replacement for PlayMaker's FsmState (HutongGames.PlayMaker API): a state of a machine: its name,
// the actions it runs in order while it is active, and its transitions from event name to state.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	public class FsmState
	{
		readonly Fsm m_Fsm;
		readonly string m_Name;
		readonly List<FsmStateAction> m_Actions = new List<FsmStateAction>();
		readonly List<FsmTransition> m_Transitions = new List<FsmTransition>();

		internal FsmState(Fsm fsm, string name)
		{
			m_Fsm = fsm;
			m_Name = name;
		}

		public Fsm Fsm
		{
			get { return m_Fsm; }
		}

		public string Name
		{
			get { return m_Name; }
		}

		public FsmStateAction[] Actions
		{
			get { return m_Actions.ToArray(); }
		}

		public FsmTransition[] Transitions
		{
			get { return m_Transitions.ToArray(); }
		}

		internal void AddAction(FsmStateAction action)
		{
			m_Actions.Add(action);
		}

		internal void AddTransition(FsmTransition transition)
		{
			m_Transitions.Add(transition);
		}

		// The state that the event leads to from here, or null when this state does not take it.
		internal FsmState Target(string eventName)
		{
			foreach (FsmTransition t in m_Transitions)
			{
				if (t.EventName == eventName)
					return t.ToState;
			}
			return null;
		}

		public override string ToString()
		{
			return m_Name;
		}
	}
}
