using UnityEngine;

/// <summary>
/// The switch on the equipment panel that shows a character in its avatar or in its own looks: a
/// change asks the server (Char/CHANGE_SHOW_AVATAR), whose reply sets the switch (OnRes_ChangeAvatar,
/// through EquipInfoParentUI).
/// </summary>
public class ChangeAvatarUI : MonoBehaviour
{
	public GameObject root;
	public UICheckbox chkShowAvatar;

	private DnActor m_kActor;
	private bool m_bSetting = false;

	public void ShowChangeAvatar( bool bShow )
	{
		if( root != null )
			root.SetActive( bShow );
	}

	public void SetActor( DnActor kActor )
	{
		m_kActor = kActor;
	}

	// The server's answer: the avatar is shown (or not).
	public void OnRes_ChangeAvatar( bool bShow )
	{
		if( chkShowAvatar == null )
			return;
		m_bSetting = true;
		chkShowAvatar.isChecked = bShow;
		m_bSetting = false;
	}

	// The switch's receiver message.
	void OnActivate( bool bChecked )
	{
		if( m_bSetting || m_kActor == null )
			return;

		DnReqCharChangeShowAvatar kRequest = new DnReqCharChangeShowAvatar();
		kRequest.m_nCharacterUnique = m_kActor.UniqueID;
		kRequest.m_bShowAvatar = bChecked;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.CHANGE_SHOW_AVATAR, kRequest );
	}
}
