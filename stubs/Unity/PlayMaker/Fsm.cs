// Replacement for PlayMaker's Fsm (HutongGames.PlayMaker API): a running state machine, made from its
// file by FsmLoader and driven by its PlayMakerFSM (Start enters the start state, Update runs the
// active state's actions). It holds the machine's named variables, its states and global
// transitions and the active state.
// Event(name) moves the machine at once along the active state's transition for that event, else
// along a global transition for it; an event that neither takes is dropped. Moving calls OnExit on
// the actions of the old state that were entered, then enters the new one: each action is marked
// unfinished and gets OnEnter in order; if an action moves the machine on meanwhile, the rest of
// that visit is skipped (the actions after it are neither entered nor exited). Each frame the
// active state's unfinished actions get OnUpdate in order, again until one moves the machine on.
// When every action of the active state has finished (at once for a state without actions), the
// machine sends itself FINISHED, once a visit. Events sent while a state is being left are
// dropped. An exception in an action is logged and the next action runs. More than 1000
// transitions in one frame stop the machine's events for the rest of that frame (a loop in the
// data).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		const int MaxTransitionsPerFrame = 1000;

		readonly string m_Name;
		readonly MonoBehaviour m_Owner;
		readonly List<NamedVariable> m_Variables = new List<NamedVariable>();
		readonly List<FsmState> m_States = new List<FsmState>();
		readonly List<FsmTransition> m_GlobalTransitions = new List<FsmTransition>();
		FsmState m_StartState;
		FsmState m_ActiveState;
		bool m_Started;
		bool m_Stopped;
		bool m_Exiting;
		bool m_FinishedSent;
		int m_Visit;
		int m_TransitionFrame = -1;
		int m_TransitionCount;

		internal Fsm(string name, MonoBehaviour owner)
		{
			m_Name = name ?? "";
			m_Owner = owner;
		}

		public string Name
		{
			get { return m_Name; }
		}

		public MonoBehaviour Owner
		{
			get { return m_Owner; }
		}

		public GameObject GameObject
		{
			get { return m_Owner == null ? null : m_Owner.gameObject; }
		}

		public FsmState[] States
		{
			get { return m_States.ToArray(); }
		}

		public FsmTransition[] GlobalTransitions
		{
			get { return m_GlobalTransitions.ToArray(); }
		}

		public NamedVariable[] Variables
		{
			get { return m_Variables.ToArray(); }
		}

		public string StartState
		{
			get { return m_StartState == null ? "" : m_StartState.Name; }
		}

		public FsmState ActiveState
		{
			get { return m_ActiveState; }
		}

		public string ActiveStateName
		{
			get { return m_ActiveState == null ? "" : m_ActiveState.Name; }
		}

		public bool Started
		{
			get { return m_Started; }
		}

		public FsmFloat GetFsmFloat(string name)
		{
			return FindVariable(name) as FsmFloat;
		}

		public FsmInt GetFsmInt(string name)
		{
			return FindVariable(name) as FsmInt;
		}

		public FsmBool GetFsmBool(string name)
		{
			return FindVariable(name) as FsmBool;
		}

		public FsmString GetFsmString(string name)
		{
			return FindVariable(name) as FsmString;
		}

		public FsmColor GetFsmColor(string name)
		{
			return FindVariable(name) as FsmColor;
		}

		public FsmObject GetFsmObject(string name)
		{
			return FindVariable(name) as FsmObject;
		}

		public FsmGameObject GetFsmGameObject(string name)
		{
			return FindVariable(name) as FsmGameObject;
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null)
				Event(fsmEvent.Name);
		}

		public void Event(string eventName)
		{
			if (string.IsNullOrEmpty(eventName) || m_Stopped)
				return;
			if (!m_Started || m_ActiveState == null)
			{
				Debug.LogWarning("Fsm " + m_Name + ": event " + eventName + " before the machine started, dropped");
				return;
			}
			if (m_Exiting)
				return;
			FsmState target = m_ActiveState.Target(eventName);
			if (target == null)
			{
				foreach (FsmTransition t in m_GlobalTransitions)
				{
					if (t.EventName == eventName)
					{
						target = t.ToState;
						break;
					}
				}
			}
			if (target == null)
				return;
			if (!CountTransition())
				return;
			FsmStateAction[] leaving = m_ActiveState.Actions;
			m_Exiting = true;
			try
			{
				foreach (FsmStateAction action in leaving)
				{
					if (action.Entered)
						Run(action, action.OnExit, "OnExit");
				}
			}
			finally
			{
				m_Exiting = false;
			}
			Enter(target);
		}

		internal void Start()
		{
			if (m_Started || m_Stopped)
				return;
			m_Started = true;
			if (m_StartState != null)
				Enter(m_StartState);
		}

		internal void Update()
		{
			if (!m_Started || m_Stopped || m_ActiveState == null)
				return;
			int visit = m_Visit;
			foreach (FsmStateAction action in m_ActiveState.Actions)
			{
				if (action.Finished)
					continue;
				Run(action, action.OnUpdate, "OnUpdate");
				if (visit != m_Visit || m_Stopped)
					return;
			}
			CheckFinished();
		}

		// The owner is gone: the machine takes no more events and runs no more actions.
		internal void Stop()
		{
			m_Stopped = true;
		}

		internal void AddVariable(NamedVariable variable)
		{
			m_Variables.Add(variable);
		}

		internal NamedVariable FindVariable(string name)
		{
			foreach (NamedVariable v in m_Variables)
			{
				if (v.Name == name)
					return v;
			}
			return null;
		}

		internal void AddState(FsmState state, bool start)
		{
			m_States.Add(state);
			if (start || m_StartState == null)
				m_StartState = state;
		}

		internal FsmState FindState(string name)
		{
			foreach (FsmState s in m_States)
			{
				if (s.Name == name)
					return s;
			}
			return null;
		}

		internal void AddGlobalTransition(FsmTransition transition)
		{
			m_GlobalTransitions.Add(transition);
		}

		void Enter(FsmState state)
		{
			m_ActiveState = state;
			int visit = ++m_Visit;
			m_FinishedSent = false;
			FsmStateAction[] actions = state.Actions;
			foreach (FsmStateAction action in actions)
				action.BeginVisit();
			foreach (FsmStateAction action in actions)
			{
				action.Entered = true;
				Run(action, action.OnEnter, "OnEnter");
				if (visit != m_Visit || m_Stopped)
					return;
			}
			CheckFinished();
		}

		void CheckFinished()
		{
			if (m_FinishedSent)
				return;
			foreach (FsmStateAction action in m_ActiveState.Actions)
			{
				if (!action.Finished)
					return;
			}
			m_FinishedSent = true;
			Event(FsmEvent.FinishedName);
		}

		bool CountTransition()
		{
			if (m_TransitionFrame != Time.frameCount)
			{
				m_TransitionFrame = Time.frameCount;
				m_TransitionCount = 0;
			}
			if (++m_TransitionCount <= MaxTransitionsPerFrame)
				return true;
			if (m_TransitionCount == MaxTransitionsPerFrame + 1)
				Debug.LogError("Fsm " + m_Name + ": more than " + MaxTransitionsPerFrame + " transitions in one frame (state " + ActiveStateName + "), events dropped until the next frame");
			return false;
		}

		static void Run(FsmStateAction action, Action step, string stepName)
		{
			try
			{
				step();
			}
			catch (Exception e)
			{
				Debug.LogError("Fsm " + action.Fsm.Name + " : " + action.State.Name + " : " + action.GetType().Name + "." + stepName + " failed");
				Debug.LogException(e);
			}
		}
	}
}
