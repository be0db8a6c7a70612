// Replacement for PlayMaker's PlayMakerFSM component (PlayMaker API, global namespace): the component
// that runs a state machine on its GameObject. Its machine comes from the file that fsmResource names
// under Resources/ (set by the view, e.g. ".fsmResource = Fsm/Login"; the format is described in
// FsmLoader), read the first time the machine is asked for. Start enters the start state, Update runs
// the active state's actions, SendEvent sends the machine an event; FsmName is the name the file
// gives the machine and ActiveStateName the state it is in. Once the component is destroyed its
// machine takes no more events.
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	// Not PlayMaker API: the path under Resources/ of the machine's file, without its ending.
	public string fsmResource;

	Fsm m_Fsm;
	string m_LoadedResource;

	public Fsm Fsm
	{
		get
		{
			if (m_Fsm == null || (m_LoadedResource != fsmResource && !m_Fsm.Started))
				m_Fsm = Load();
			return m_Fsm;
		}
	}

	public string FsmName
	{
		get { return Fsm.Name; }
	}

	public string ActiveStateName
	{
		get { return Fsm.ActiveStateName; }
	}

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
	}

	void Start()
	{
		Fsm.Start();
	}

	void Update()
	{
		Fsm.Update();
	}

	void OnDestroy()
	{
		if (m_Fsm != null)
			m_Fsm.Stop();
	}

	// The machine of the named file; a machine without states when there is no usable file.
	Fsm Load()
	{
		m_LoadedResource = fsmResource;
		if (string.IsNullOrEmpty(fsmResource))
		{
			Debug.LogError("PlayMakerFSM on " + name + ": no fsmResource set");
			return new Fsm("", this);
		}
		TextAsset file = Resources.Load<TextAsset>(fsmResource);
		if (file == null)
		{
			Debug.LogError("PlayMakerFSM on " + name + ": no state machine file " + fsmResource + " under Resources");
			return new Fsm("", this);
		}
		try
		{
			return FsmLoader.Load(file.text, fsmResource, this);
		}
		catch (FormatException e)
		{
			Debug.LogError("PlayMakerFSM on " + name + ": " + e.Message);
			return new Fsm("", this);
		}
	}
}
