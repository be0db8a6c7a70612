using UnityEngine;

/// <summary>
/// The avatar part of the equipment panel: the avatar the character wears (AvatarName), the switch
/// that shows the character in its avatar or in its own looks (a change asks the server,
/// Char/CHANGE_SHOW_AVATAR, whose reply sets the switch through EquipInfoParentUI), the hero book
/// that puts an avatar on (OnHeroBook: HeroBookInfoUI on the worn avatar, or the avatar table's
/// first) and the button that takes the worn avatar off (OnDisarm, Char/DISARMAMENT_AVATAR).
/// </summary>
public class ChangeAvatarUI : MonoBehaviour
{
	public GameObject root;
	public UICheckbox chkShowAvatar;
	public UILabel lblAvatarName;

	private DnActor m_kActor;
	private bool m_bSetting = false;

	void OnEnable()
	{
		EtMessenger.AddListener( "RefreshAvatar", Refresh );
	}

	void OnDisable()
	{
		EtMessenger.RemoveListener( "RefreshAvatar", Refresh );
	}

	public void ShowChangeAvatar( bool bShow )
	{
		if( root != null )
			root.SetActive( bShow );
	}

	public void SetActor( DnActor kActor )
	{
		m_kActor = kActor;
		Refresh();
	}

	// The avatar the character wears, by name; nothing when it wears none.
	private void Refresh()
	{
		if( lblAvatarName == null || m_kActor == null )
			return;
		THavatar kAvatar = Singleton<DnTableMng>.Instance.GetItem<THavatar>( Task<PlayerTask>.Instance.GetAvatarID( m_kActor.UniqueID ), false );
		lblAvatarName.text = kAvatar != null ? Singleton<UIStringMng>.Instance.GetString( kAvatar._Name ) : string.Empty;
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

	void OnHeroBook()
	{
		if( m_kActor == null )
			return;
		int nAvatarID = Task<PlayerTask>.Instance.GetAvatarID( m_kActor.UniqueID );
		EtTable kTable = Singleton<DnTableMng>.Instance.GetTable( "avatar" );
		if( nAvatarID == 0 && kTable != null && kTable.GetItemCount() > 0 )
			nAvatarID = kTable.Index2ItemID( 0 );

		HeroBookInfoUI kBook = MonoSingleton<UIManager>.instance.OpenUI( UIList.HeroBookInfoUI ) as HeroBookInfoUI;
		if( kBook != null )
			kBook.Set( nAvatarID );
	}

	void OnDisarm()
	{
		int nAvatarID = m_kActor != null ? Task<PlayerTask>.Instance.GetAvatarID( m_kActor.UniqueID ) : 0;
		if( nAvatarID == 0 )
			return;

		DnReqDisarmamentAvatar kRequest = new DnReqDisarmamentAvatar();
		kRequest.m_nAccountUnique = Singleton<PmNetworkManager>.Instance.AccountUnique;
		kRequest.m_nCharacterUnique = m_kActor.UniqueID;
		kRequest.m_nAvatarID = nAvatarID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.DISARMAMENT_AVATAR, kRequest );
	}
}
