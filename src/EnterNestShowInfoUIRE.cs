using UnityEngine;

/// <summary>
/// The information of one dragon nest on the renewed screens (UIList.EnterRaid_NestInfoUIRE): its
/// dragon, its name, the keys it takes, its picture and its text. Entering takes the nest as the
/// stage of the run and opens the party screen for a nest, which opens this screen again when it
/// closes.
/// </summary>
public class EnterNestShowInfoUIRE : GeneralUI
{
	public UILabel DragonName;
	public UILabel DungeonName;
	public UILabel NestValue;
	public UISprite NestPic;
	public UILabel Text1;

	THdungeonset NestInfo;

	public void Init( THdungeonset kInfo )
	{
		if( kInfo == null )
			return;

		NestInfo = kInfo;

		string strDragon = string.Empty;
		string[] arrMonster = NestInfo._MonsterID.Split( ';' );
		int nMonsterID;
		if( arrMonster.Length > 0 && int.TryParse( arrMonster[0], out nMonsterID ) )
		{
			THmonster kMonster = Singleton<DnTableMng>.Instance.GetItem<THmonster>( nMonsterID, false );
			if( kMonster != null )
				strDragon = Singleton<UIStringMng>.Instance.GetString( kMonster._Name );
		}

		if( DragonName != null )
			DragonName.text = Singleton<UIStringMng>.Instance.GetStringFormat( 9255, strDragon );
		if( DungeonName != null )
			DungeonName.text = Singleton<UIStringMng>.Instance.GetStringFormat( 9248, Singleton<UIStringMng>.Instance.GetString( NestInfo._Name ) );
		if( NestValue != null )
			NestValue.text = Singleton<UIStringMng>.Instance.GetStringFormat( 9249, NestInfo._KeyCount );
		if( NestPic != null )
			NestPic.spriteName = NestInfo._Image;
		if( Text1 != null )
			Text1.text = Singleton<UIStringMng>.Instance.GetString( NestInfo._Description );
	}

	public void OnEnterNest()
	{
		if( NestInfo == null )
			return;

		Task<DungeonTask>.Instance.DungeonTableID = NestInfo.TableID;
		OnClose();

		if( EnterDungeonPartyUI.Instance )
			EnterDungeonPartyUI.Instance.Open( true, true );
	}

	void OnBack()
	{
		OnClose();
	}
}
