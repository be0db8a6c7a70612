/// <summary>
/// The actions of an object of the game (an actor, a projectile): EtActionBase with a queue, so
/// that an action asked for during a frame starts at the next one.
/// </summary>
public class DnActionBase : EtActionBase
{
	private string m_szQueueAction;
	private int m_nQueueLoopCount;
	private float m_fQueueBlendFrame;
	private float m_fQueueStartFrame;

	// Starts the action at the next frame; an action queued before it in the same frame is dropped.
	public void SetActionQueue( string szActionName, int nLoopCount, float fBlendFrame, float fStartFrame )
	{
		if( string.IsNullOrEmpty( szActionName ) )
			return;
		m_szQueueAction = szActionName;
		m_nQueueLoopCount = nLoopCount;
		m_fQueueBlendFrame = fBlendFrame;
		m_fQueueStartFrame = fStartFrame;
	}

	// The action that is queued, or else the one that plays.
	public string GetQueueAction()
	{
		return string.IsNullOrEmpty( m_szQueueAction ) ? m_szCurrentAction : m_szQueueAction;
	}

	public override void SetAction( string szActionName, float fFrame, float fBlendFrame, bool bLoop )
	{
		m_szQueueAction = null;
		base.SetAction( szActionName, fFrame, fBlendFrame, bLoop );
		MAAnimation kAnimation = GetComponent<MAAnimation>();
		if( kAnimation != null )
			kAnimation.Play( m_kCurrentElement != null ? m_kCurrentElement.szLinkAniName : szActionName );
	}

	// Stops the action of the upper body that plays over the current one (none plays without
	// animation data); bResetQueue drops a queued action too.
	public void ResetMixedAction( bool bResetQueue )
	{
		if( bResetQueue )
			m_szQueueAction = null;
	}

	protected override void ProcessAction( float fDelta )
	{
		if( !string.IsNullOrEmpty( m_szQueueAction ) )
		{
			string szAction = m_szQueueAction;
			int nLoopCount = m_nQueueLoopCount;
			SetAction( szAction, m_fQueueStartFrame, m_fQueueBlendFrame, false );
			m_nLoopCount = nLoopCount;
			return;
		}
		base.ProcessAction( fDelta );
	}
}
