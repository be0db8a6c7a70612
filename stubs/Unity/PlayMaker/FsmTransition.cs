// Replacement for PlayMaker's FsmTransition (HutongGames.PlayMaker API): a way out of a state (or, as
// a global transition, out of any state): the event that takes it and the state it leads to.
namespace HutongGames.PlayMaker
{
	public class FsmTransition
	{
		readonly string m_EventName;
		readonly FsmState m_ToState;

		internal FsmTransition(string eventName, FsmState toState)
		{
			m_EventName = eventName;
			m_ToState = toState;
		}

		public string EventName
		{
			get { return m_EventName; }
		}

		public FsmState ToState
		{
			get { return m_ToState; }
		}
	}
}
