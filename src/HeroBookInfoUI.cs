using UnityEngine;

/// <summary>
/// A hero of the hero book (an avatar, avatarID): its name, whether the account has unsealed it
/// and at what level, the buttons that unseal it (Char/UNSEAL_AVATAR) and raise it a level
/// (Char/UPGRADE_AVATAR) for the items its row names, and the player's characters that may take it
/// (HeroBookCharObject, the view UI/NewUI/HeroBookCharObject): picking a character puts the avatar
/// on it (Char/EQUIP_AVATAR). The account's unsealed avatars are asked for when the book opens.
/// </summary>
public class HeroBookInfoUI : GeneralUI
{
	public int avatarID;
	public UILabel lblName;
	public UILabel lblState;
	public GameObject btnUnSeal;
	public GameObject btnUpgrade;
	public UIGrid gridChar;

	void OnEnable()
	{
		EtMessenger.AddListener( "RefreshAvatar", Refresh );
	}

	void OnDisable()
	{
		EtMessenger.RemoveListener( "RefreshAvatar", Refresh );
	}

	public void Set( int nAvatarID )
	{
		avatarID = nAvatarID;
		Refresh();
		Task<ItemTask>.Instance.RequestAvatarList();
	}

	private void Refresh()
	{
		THavatar kAvatar = Singleton<DnTableMng>.Instance.GetItem<THavatar>( avatarID, false );
		if( kAvatar == null )
			return;

		int nLevel;
		bool bUnSealed = Task<PlayerTask>.Instance.UnSealAvatars.TryGetValue( avatarID, out nLevel );
		lblName.text = Singleton<UIStringMng>.Instance.GetString( kAvatar._Name );
		lblState.text = bUnSealed ? string.Format( "Lv.{0}", nLevel ) : Singleton<UIStringMng>.Instance.GetString( 40503 );
		btnUnSeal.SetActive( !bUnSealed );
		btnUpgrade.SetActive( bUnSealed );

		// The characters are listed only once the avatar is unsealed.
		DnGUITools.ClearChildren( gridChar.gameObject );
		if( !bUnSealed )
			return;
		GameObject prefab = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/NewUI/HeroBookCharObject" );
		foreach( DnActorBaseNet kNet in Task<PlayerTask>.Instance.listCharacters )
		{
			DnActor kActor = CSmartList<DnActor>.FindFromUniqueID( kNet.CharacterUnique );
			GameObject obj = kActor != null ? DnGUITools.AddChildItem( gridChar.gameObject, prefab, "Char" + Task<PlayerTask>.Instance.GetCharIndex( kNet.CharacterUnique ) ) : null;
			if( obj != null )
				obj.GetComponent<HeroBookCharObject>().Init( this, kActor, avatarID );
		}
		gridChar.Reposition();
	}

	public void RequestEquipAvatar( long nCharacterUnique )
	{
		DnReqEquipAvatar kRequest = new DnReqEquipAvatar();
		kRequest.m_nAccountUnique = Singleton<PmNetworkManager>.Instance.AccountUnique;
		kRequest.m_nCharacterUnique = nCharacterUnique;
		kRequest.m_nBeforeAvatarID = Task<PlayerTask>.Instance.GetAvatarID( nCharacterUnique );
		kRequest.m_nAvatarID = avatarID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.EQUIP_AVATAR, kRequest );
	}

	void OnUnSeal()
	{
		DnReqUnSealAvatar kRequest = new DnReqUnSealAvatar();
		kRequest.m_nAccountUnique = Singleton<PmNetworkManager>.Instance.AccountUnique;
		kRequest.m_nAvatarID = avatarID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.UNSEAL_AVATAR, kRequest );
	}

	void OnUpgrade()
	{
		DnReqUpgradeAvatar kRequest = new DnReqUpgradeAvatar();
		kRequest.m_nAccountUnique = Singleton<PmNetworkManager>.Instance.AccountUnique;
		kRequest.m_nAvatarID = avatarID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.UPGRADE_AVATAR, kRequest );
	}
}
