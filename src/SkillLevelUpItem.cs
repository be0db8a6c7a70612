using UnityEngine;

/// <summary>
/// A row of the skill level-up list (SkillLevelUpUI): the skill's name, icon and the level it
/// would reach. Clicking it asks for that level-up ("SelectLevelUpSkill").
/// </summary>
public class SkillLevelUpItem : MonoBehaviour
{
	private DnSkillMasterMng.SkillUpInfo mSkillUpInfo;

	public void SetItem( DnSkillMasterMng.SkillUpInfo kInfo )
	{
		mSkillUpInfo = kInfo;
		if( kInfo == null || kInfo.skill == null )
			return;

		UILabel kName = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "SkillName" );
		if( kName != null )
			kName.text = Singleton<UIStringMng>.Instance.GetString( kInfo.skill._Name );
		UILabel kLevel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "SkillLevel" );
		if( kLevel != null )
			kLevel.text = string.Format( "Lv.{0}", kInfo.nextLevel );
		UISprite kIcon = SundriesFunc.GetComponentInChildren<UISprite>( gameObject, "SkillIcon" );
		if( kIcon != null )
			SundriesFunc.ChangeSpriteIcon( kIcon, kInfo.skill._IconName );
	}

	void OnClick()
	{
		if( mSkillUpInfo != null )
			EtMessenger<DnSkillMasterMng.SkillUpInfo>.Broadcast( "SelectLevelUpSkill", mSkillUpInfo, MessengerMode.DONT_REQUIRE_LISTENER );
	}
}
