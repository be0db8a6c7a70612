using UnityEngine;

/// <summary>
/// Switches the AI of an actor (the state machines under it that the PlayerBehave* and monster
/// actions run): EnableAI turns it on or off, after a delay if one is given. activeAllAI switches
/// the AI of every actor: while it is off (a result screen, the preview before a PvP round) no
/// actor's AI runs.
/// </summary>
public class MAAiReceiver : MonoBehaviour
{
	public static bool activeAllAI = true;

	private bool m_bEnable = true;
	private bool m_bNextEnable;

	// Whether the actor's AI runs now.
	public bool IsActiveAI
	{
		get { return m_bEnable && activeAllAI; }
	}

	public void EnableAI( bool bEnable, float fDelay )
	{
		CancelInvoke( "ApplyEnable" );
		m_bNextEnable = bEnable;
		if( fDelay > 0f )
			Invoke( "ApplyEnable", fDelay );
		else
			ApplyEnable();
	}

	private void ApplyEnable()
	{
		m_bEnable = m_bNextEnable;
	}

	void Update()
	{
		bool bRun = m_bEnable && activeAllAI;
		foreach( PlayMakerFSM fsm in GetComponentsInChildren<PlayMakerFSM>( true ) )
			fsm.enabled = bRun;
	}
}
