/// <summary>
/// The talk of an NPC of the sky island: one step of an operator chain ("operator" rows linked by
/// _NextOperID) at a time, with the speaker's name, the text and the caption of the next button.
/// OnNextButton goes on to the next step and closes the screen after the last (a _NextOperID of 0).
/// </summary>
public class NpcTalkUI2 : GeneralUI
{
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
