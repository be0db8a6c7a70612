using UnityEngine;

/// <summary>
/// The renewed world map (UIList.EnterDungeonWorldUIRE): the map of one theme at a time
/// (EnterDungeonThemeUIRE, whose stage buttons are SelectStage_Mini), the theme's name and its star
/// rewards (ThemeGroupStarRewardRE). It opens on the theme last shown on a world map
/// (DungeonTask.LoadThemeID; before any, the first theme), and its arrows step to the neighbouring
/// themes of the group. A stage button opens the stage's information over it, and the map shows
/// the records again when it is the current screen again.
/// </summary>
public class EnterDungeonWorldUIRE : GeneralUI
{
	public EnterDungeonThemeUIRE themeMap;
	public ThemeGroupStarRewardRE starReward;
	public UILabel lblThemeName;
	public GameObject btnPrevTheme;
	public GameObject btnNextTheme;

	int m_nThemeID;

	public override void Open()
	{
		base.Open();

		DungeonTask kTask = Task<DungeonTask>.Instance;
		int nThemeID = kTask.LoadThemeID();
		if( Singleton<DnTableMng>.Instance.GetItem<THtheme>( nThemeID, false ) == null )
			nThemeID = kTask.GetMinOrMaxThemeIDInThemeGroup( kTask.GetThemeGroupIDToThemeID( 0 ), true );
		ShowTheme( nThemeID );
	}

	public override void StackOpen()
	{
		base.StackOpen();
		ShowTheme( m_nThemeID );
	}

	void ShowTheme( int nThemeID )
	{
		THtheme kTheme = Singleton<DnTableMng>.Instance.GetItem<THtheme>( nThemeID, false );
		if( kTheme == null )
			return;

		DungeonTask kTask = Task<DungeonTask>.Instance;
		m_nThemeID = nThemeID;
		kTask.SaveThemeID( nThemeID );

		lblThemeName.text = Singleton<UIStringMng>.Instance.GetString( kTheme._Name );
		themeMap.Init( nThemeID );
		starReward.Init( kTheme );

		btnPrevTheme.SetActive( nThemeID > kTask.GetMinOrMaxThemeIDInThemeGroup( kTheme._ThemeGroupID, true ) );
		btnNextTheme.SetActive( nThemeID < kTask.GetMinOrMaxThemeIDInThemeGroup( kTheme._ThemeGroupID, false ) );
	}

	void OnPrevTheme()
	{
		ShowTheme( m_nThemeID - 1 );
	}

	void OnNextTheme()
	{
		ShowTheme( m_nThemeID + 1 );
	}

	void OnClickClose()
	{
		OnClose();
	}
}
