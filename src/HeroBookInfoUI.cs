using UnityEngine;

/// <summary>
/// A hero of the hero book (an avatar, avatarID) with the player's characters that may take it
/// (HeroBookCharObject): picking a character puts the avatar on it (Char/EQUIP_AVATAR).
/// </summary>
public class HeroBookInfoUI : GeneralUI
{
	public int avatarID;

	public void RequestEquipAvatar( long nCharacterUnique )
	{
		DnReqEquipAvatar kRequest = new DnReqEquipAvatar();
		kRequest.m_nAccountUnique = Singleton<PmNetworkManager>.Instance.AccountUnique;
		kRequest.m_nCharacterUnique = nCharacterUnique;
		kRequest.m_nBeforeAvatarID = 0;
		kRequest.m_nAvatarID = avatarID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.EQUIP_AVATAR, kRequest );
	}
}
