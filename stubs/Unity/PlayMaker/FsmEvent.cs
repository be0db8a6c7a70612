// Replacement for PlayMaker's FsmEvent (HutongGames.PlayMaker API): an event of a state machine, known
// by its name. An action's FsmEvent field names the event that it sends (null: none); a state's
// transitions name the events that move it on. "FINISHED" is sent by the machine itself when every
// action of the active state has finished.
namespace HutongGames.PlayMaker
{
	public class FsmEvent
	{
		internal const string FinishedName = "FINISHED";

		readonly string m_Name;

		public FsmEvent(string name)
		{
			m_Name = name ?? "";
		}

		public string Name
		{
			get { return m_Name; }
		}

		public override string ToString()
		{
			return m_Name;
		}
	}
}
