using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Plays the actions of an object (an actor, a projectile): each action is an element of the
/// object's action file, which names the animation it plays, how many frames it lasts (30 a
/// second), the action that follows it and the signals (EtActionSignal) it sends at given frames.
/// Every frame the current action moves on, the signals whose frames were passed are sent to the
/// receivers, and at its end the action goes on to its next one.
///
/// The action file is XML, one Element a action:
///   &lt;Action&gt;
///     &lt;Element Name="Attack1" Ani="Attack1" Length="40" Next="Stand" NextFrame="0"
///              BlendFrame="2" State="Stay" Use="Common"&gt;
///       &lt;Signal Name="Hit" StartFrame="10" EndFrame="12" Order="0" FixedFrameCheck="False"&gt;
///         &lt;Value MaxDistance="2" Type="Float"/&gt; ...
///       &lt;/Signal&gt;
///     &lt;/Element&gt;
///   &lt;/Action&gt;
/// Ani defaults to the name, Next to the object's default action, State to none; Use names where
/// the element is needed (USE_ELENEMT, "Common" when left out). An action that the file does not
/// hold plays as a blank action of DEFAULT_LENGTH frames.
/// </summary>
public class EtActionBase : MonoBehaviour
{
	// Which elements of an action file an object loads: Common ones only, or the village ones too.
	public enum USE_ELENEMT
	{
		Common,
		Village,
	}

	public class ActionElement
	{
		public string szName = string.Empty;
		public string szLinkAniName = string.Empty;
		public int nLength;
		public string szNextActionName = string.Empty;
		public int nNextActionFrame;
		public int nBlendFrame;
		public string szState = string.Empty;
		public USE_ELENEMT eUseElement = USE_ELENEMT.Common;
		public List<EtActionSignal> listSignal = new List<EtActionSignal>();

		public static ActionElement Load( XmlElement kElement )
		{
			ActionElement kAction = new ActionElement();
			kAction.szName = kElement.GetAttribute( "Name" );
			kAction.szLinkAniName = kElement.HasAttribute( "Ani" ) ? kElement.GetAttribute( "Ani" ) : kAction.szName;
			kAction.nLength = ReadInt( kElement, "Length" );
			kAction.szNextActionName = kElement.GetAttribute( "Next" );
			kAction.nNextActionFrame = ReadInt( kElement, "NextFrame" );
			kAction.nBlendFrame = ReadInt( kElement, "BlendFrame" );
			kAction.szState = kElement.GetAttribute( "State" );
			if( kElement.GetAttribute( "Use" ) == "Village" )
				kAction.eUseElement = USE_ELENEMT.Village;

			short nIndex = 0;
			foreach( XmlNode node in kElement.ChildNodes )
			{
				XmlElement kSignalElement = node as XmlElement;
				if( kSignalElement == null || kSignalElement.Name != "Signal" )
					continue;
				EtActionSignal kSignal = new EtActionSignal();
				if( !kSignal.LoadSignal( kSignalElement ) )
					continue;
				kSignal.SignalListArrayIndex = nIndex++;
				kAction.listSignal.Add( kSignal );
			}
			return kAction;
		}

		static int ReadInt( XmlElement kElement, string szName )
		{
			int nValue;
			int.TryParse( kElement.GetAttribute( szName ), out nValue );
			return nValue;
		}
	}

	// Receives a signal of the current action: its start and end in seconds and its index in the
	// action's signal list.
	public delegate void SignalReceiver( EtActionSignal signal, float fSignalStartTime, float fSignalEndTime, int nSignalArrayIndex );

	public const float FRAME_PER_SECOND = 30f;
	public const int DEFAULT_LENGTH = 30;

	// The action file of an object that its view names (a projectile's); it wakes playing "Idle".
	// An actor's file comes from its table instead (LoadAction).
	public string actionFile = string.Empty;

	protected Dictionary<string, ActionElement> m_dicElement = new Dictionary<string, ActionElement>();
	protected List<ActionElement> m_listElement = new List<ActionElement>();
	protected SignalReceiver m_kSignalReceiver;

	protected string m_szDefaultAction = "Stand";
	protected string m_szCurrentAction = string.Empty;
	protected ActionElement m_kCurrentElement;
	protected float m_fCurrentFrame;
	protected float m_fPrevFrame;
	protected int m_nLoopCount;
	protected float m_fBlendFrame;
	protected bool m_bLoop;

	public List<ActionElement> ListActionElement
	{
		get { return m_listElement; }
	}

	// Loads the elements of the action file that eUse asks for and starts the default action.
	public void LoadAction( string szActionPath, USE_ELENEMT eUse, string szDefaultAction )
	{
		m_dicElement.Clear();
		m_listElement.Clear();
		foreach( ActionElement kElement in Singleton<EtActionCoreMng>.Instance.LoadAction( szActionPath ) )
		{
			if( kElement.eUseElement != USE_ELENEMT.Common && kElement.eUseElement != eUse )
				continue;
			m_dicElement[kElement.szName] = kElement;
			m_listElement.Add( kElement );
		}
		if( !string.IsNullOrEmpty( szDefaultAction ) )
			m_szDefaultAction = szDefaultAction;
		SetAction( m_szDefaultAction, 0f, 0f, false );
	}

	public ActionElement GetElement( string szActionName )
	{
		ActionElement kElement;
		if( szActionName != null && m_dicElement.TryGetValue( szActionName, out kElement ) )
			return kElement;
		return null;
	}

	public string GetCurrentAction()
	{
		return m_szCurrentAction;
	}

	// The state the current action puts its object in ("Stay", "Move", "Hit"...): the element's
	// State, or for an action without data what its name tells.
	public string GetCurrentState()
	{
		if( m_kCurrentElement != null && !string.IsNullOrEmpty( m_kCurrentElement.szState ) )
			return m_kCurrentElement.szState;
		string szName = m_szCurrentAction;
		if( szName.StartsWith( "Walk" ) || szName.StartsWith( "Run" ) || szName.StartsWith( "Move" ) )
			return "Move";
		if( szName.StartsWith( "Hit" ) || szName.StartsWith( "Down" ) || szName.StartsWith( "Stun" ) )
			return "Hit";
		if( szName.StartsWith( "Stand" ) || szName.StartsWith( "Idle" ) )
			return "Stay";
		return string.Empty;
	}

	// Starts the action at once, from fFrame. bLoop keeps repeating it instead of going on to its
	// next action.
	public virtual void SetAction( string szActionName, float fFrame, float fBlendFrame, bool bLoop )
	{
		if( string.IsNullOrEmpty( szActionName ) )
			return;

		ResetSignalValues();
		m_szCurrentAction = szActionName;
		m_kCurrentElement = GetElement( szActionName );
		m_fCurrentFrame = fFrame;
		m_fPrevFrame = fFrame;
		m_fBlendFrame = fBlendFrame;
		m_bLoop = bLoop;
		m_nLoopCount = 0;
	}

	public void InsertSignalReceiver( SignalReceiver receiver )
	{
		m_kSignalReceiver -= receiver;
		m_kSignalReceiver += receiver;
	}

	public void RemoveSignalReceiver( SignalReceiver receiver )
	{
		m_kSignalReceiver -= receiver;
	}

	protected int GetLength()
	{
		return m_kCurrentElement != null ? m_kCurrentElement.nLength : DEFAULT_LENGTH;
	}

	protected virtual void Awake()
	{
		if( !string.IsNullOrEmpty( actionFile ) && m_listElement.Count == 0 )
			LoadAction( actionFile, USE_ELENEMT.Common, "Idle" );
	}

	protected virtual void Update()
	{
		ProcessAction( Time.deltaTime );
	}

	// Moves the current action on by fDelta seconds.
	protected virtual void ProcessAction( float fDelta )
	{
		if( string.IsNullOrEmpty( m_szCurrentAction ) )
			return;

		m_fPrevFrame = m_fCurrentFrame;
		m_fCurrentFrame += fDelta * FRAME_PER_SECOND;
		string szAction = m_szCurrentAction;
		ProcessSignal( m_fPrevFrame, m_fCurrentFrame );
		// A receiver may have changed the action.
		if( szAction != m_szCurrentAction )
			return;

		int nLength = GetLength();
		if( m_fCurrentFrame < nLength )
			return;

		if( m_bLoop || m_nLoopCount > 0 )
		{
			if( m_nLoopCount > 0 )
				--m_nLoopCount;
			ResetSignalValues();
			m_fCurrentFrame -= nLength;
			m_fPrevFrame = 0f;
			return;
		}

		string szNext = m_kCurrentElement != null && !string.IsNullOrEmpty( m_kCurrentElement.szNextActionName ) ? m_kCurrentElement.szNextActionName : m_szDefaultAction;
		float fNextFrame = m_kCurrentElement != null ? m_kCurrentElement.nNextActionFrame : 0f;
		OnActionEnd( szAction, szNext );
		if( szAction == m_szCurrentAction )
			SetAction( szNext, fNextFrame, m_kCurrentElement != null ? m_kCurrentElement.nBlendFrame : 0f, false );
	}

	// Called when an action has played to its end, before its next one starts.
	protected virtual void OnActionEnd( string szAction, string szNext )
	{
	}

	// Sends the signals of the current action whose frames lie between the two frames.
	protected void ProcessSignal( float fPrevFrame, float fCurFrame )
	{
		if( m_kCurrentElement == null || m_kSignalReceiver == null )
			return;

		foreach( EtActionSignal kSignal in m_kCurrentElement.listSignal.ToArray() )
		{
			kSignal.currentActionBase = this;
			if( !kSignal.CheckSignal( fPrevFrame, fCurFrame ) )
				continue;
			if( m_kSignalReceiver != null )
				m_kSignalReceiver( kSignal, kSignal.StartFrame / FRAME_PER_SECOND, kSignal.EndFrame / FRAME_PER_SECOND, kSignal.SignalListArrayIndex );
		}
	}

	// Values that signals changed for this object while the action played are put back.
	protected void ResetSignalValues()
	{
		if( m_kCurrentElement == null )
			return;
		foreach( EtActionSignal kSignal in m_kCurrentElement.listSignal )
		{
			kSignal.currentActionBase = this;
			if( kSignal.modifyTempValue )
				kSignal.ResetTempValue();
			kSignal.ResetIgnore( this );
		}
	}
}
