// Replacement for PlayMaker's FsmStateAction (HutongGames.PlayMaker API): the base of an action that a
// state runs. Its life cycle: Reset once when it is made (as the editor does when the action is
// added; the machine's file then sets its fields), OnEnter each time its state becomes active,
// OnUpdate every frame while its state is active and it has not finished, OnExit when its state is
// left. Finish marks it done for this visit of the state; when every action of the active state is
// done the machine sends itself FINISHED. Fsm is the machine that runs it, Owner the GameObject of
// that machine's PlayMakerFSM; Log writes a line to the log naming the machine and the state.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		Fsm m_Fsm;
		FsmState m_State;
		bool m_Finished;
		bool m_Entered;

		public Fsm Fsm
		{
			get { return m_Fsm; }
		}

		public GameObject Owner
		{
			get { return m_Fsm == null ? null : m_Fsm.GameObject; }
		}

		public FsmState State
		{
			get { return m_State; }
		}

		public bool Finished
		{
			get { return m_Finished; }
		}

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnExit()
		{
		}

		public void Finish()
		{
			m_Finished = true;
		}

		public void Log(string text)
		{
			string where = (m_Fsm == null ? "" : m_Fsm.Name) + " : " + (m_State == null ? "" : m_State.Name) + " : " + GetType().Name;
			Debug.Log(where + " : " + text);
		}

		internal void Init(Fsm fsm, FsmState state)
		{
			m_Fsm = fsm;
			m_State = state;
		}

		// Whether OnEnter has run in this visit of the state: only then does OnExit run.
		internal bool Entered
		{
			get { return m_Entered; }
			set { m_Entered = value; }
		}

		// Called by the machine as the state is entered, before any OnEnter.
		internal void BeginVisit()
		{
			m_Finished = false;
			m_Entered = false;
		}
	}
}
