using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The theme map of the renewed world map (EnterDungeonWorldUIRE): a SelectStage_Mini button for
/// each stage of the theme, in the table's order, each showing the guide effects of the stage to
/// play next through SetEffect, as the older map does.
/// </summary>
public class EnterDungeonThemeUIRE : EnterDungeonThemeUI
{
	List<GameObject> m_listStage = new List<GameObject>();

	public new void Init( int nThemeID )
	{
		EffectClear();
		foreach( GameObject go in m_listStage )
			Destroy( go );
		m_listStage.Clear();

		GameObject prefab = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/SelectStage_Mini" );
		foreach( ITableHeader header in Singleton<DnTableMng>.Instance.GetTable( "dungeonset" ).GetItemList() )
		{
			THdungeonset row = header as THdungeonset;
			if( row == null || row._Theme != nThemeID )
				continue;

			GameObject go = NGUITools.AddChild( gameObject, prefab );
			go.name = string.Format( "Stage_{0}", m_listStage.Count + 1 );
			SelectStage_Mini kStage = go.GetComponent<SelectStage_Mini>();
			kStage.Init( row, this );
			kStage.Disp();
			m_listStage.Add( go );
		}
	}
}
