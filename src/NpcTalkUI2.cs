/// <summary>
/// The talk of an NPC of the sky island: one step of an operator chain ("operator" rows linked by
/// _NextOperID) at a time, with the speaker's name, the text and the caption of the next button.
/// OnNextButton goes on to the next step and closes the screen after the last (a _NextOperID of 0).
/// A step whose _UIType is UI_TYPE_CONTENTS_OPEN tells of content that opens: its banner
/// (ContentsOpenUI) shows over the talk, and the talk goes on when the banner is closed.
/// </summary>
public class NpcTalkUI2 : GeneralUI
{
	// The number is not shown anywhere; 0 is the plain talk.
	public const int UI_TYPE_CONTENTS_OPEN = 1;

	UILabel mLblName;
	UILabel mLblText;
	UILabel mLblButton;

	THoperator m_thOperator;

	protected override void Awake()
	{
		base.Awake();
		mLblName = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Label_Name", true );
		mLblText = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Label_Text", true );
		mLblButton = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Label_Button", true );
	}

	// Shows the step of an "operator" row.
	public void SetTalk( int nOperatorID )
	{
		m_thOperator = Singleton<DnTableMng>.Instance.GetItem<THoperator>( nOperatorID, false );
		if( null == m_thOperator )
			return;

		UIManager kManager = MonoSingleton<UIManager>.instance;
		if( UI_TYPE_CONTENTS_OPEN == m_thOperator._UIType && kManager.Load( UIList.ContentsOpenUI.ToString() ) )
		{
			ContentsOpenUI kContentsOpen = kManager.GetUIComponent<ContentsOpenUI>( UIList.ContentsOpenUI );
			kContentsOpen.gameObject.SetActive( true );
			kContentsOpen.SetDisp( m_thOperator );
		}

		if( null != mLblName )
			mLblName.text = Singleton<UIStringMng>.Instance.GetString( m_thOperator._NameID );
		if( null != mLblText )
			mLblText.text = Singleton<UIStringMng>.Instance.GetString( m_thOperator._TextID );
		if( null != mLblButton )
			mLblButton.text = 0 != m_thOperator._BtnNameID ? Singleton<UIStringMng>.Instance.GetString( m_thOperator._BtnNameID ) : string.Empty;
	}

	public void OnNextButton()
	{
		if( null == m_thOperator || 0 == m_thOperator._NextOperID )
		{
			m_thOperator = null;
			OnClose();
			return;
		}

		SetTalk( m_thOperator._NextOperID );
	}
}
