/*
 * Lists the community-type dungeon sets as raid stage nodes in a scrollable panel. The Instance
 * getter asks UIMng to load the UI when no instance exists, and Awake stores the instance and
 * finds the list panel. Open activates the panel, appends nodes only for stages not yet added,
 * lays out the grid and scrolls to the requested node. Added table IDs persist across Open calls,
 * so reopening only appends new stages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnterRaidSelectUI : MonoBehaviour
{
	public static string _MY_NAME = "EnterRaidSelectUI";
	public static bool _IS_INSTANCED { get { return m_Instance != null; } }

	private static EnterRaidSelectUI m_Instance;
	public static EnterRaidSelectUI Instance {
		get {
			// m_Instance is only assigned in Awake, so the getter returns non-null only once
			// LoadDeactiveUI has woken the object; with no UIMng it returns null.
			if ( m_Instance == null && Singleton<UIMng>.Instance != null )		// 인스턴스 생성
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );

			return m_Instance;
		}
	}

	void Awake()
	{	// 인스턴스 지정
		m_Instance = this;
	
		ListPanel = SundriesFunc.GetComponentInChildren<UIListPanel>(this.gameObject);
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	//===================================================
	private UIListPanel ListPanel;

	// 레이드목록 갱신이 자잘하게 들어 올 경우 아이템을 중복으로 생성할수 있어 해당리스트 저장
	private List<int> AddRaidStageIndex = new List<int>();

	//===================================================
	public void Open( int MoveIndex = 0 )
	{
		NGUITools.SetActive( this.gameObject, true );
	
		// Nodes are added before Reposition so the grid lays out the new entries, and MoveNode
		// then scrolls to MoveIndex within that layout.
		CheckPlayableRaidStage();

		ListPanel.Grid.Reposition();

		ListPanel.MoveNode( MoveIndex );
	}

	public void OnClose()
	{
		NGUITools.SetActive( this.gameObject, false );
	}

	//===================================================
	void CheckPlayableRaidStage()
	{
		List< ITableHeader > DungeonSetTable = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "dungeonset", "_DungeonType", (int)THdungeonset.DUNGEON_TYPE.COMMUNITY , false);

		foreach ( THdungeonset table in DungeonSetTable )
		{
			// A table ID is recorded only after its node was created and filled, so a failed
			// AddItem or a missing UIDungeonListNode leaves that stage to be tried again on the
			// next Open.
			if( AddRaidStageIndex.Contains( (int)table.TableID ) == true )
				continue;

			UIDragPanelContents contents = ListPanel.AddItem();

			if ( contents == null ) {
				Debug.LogError( "Can't AddItem" );
				continue;				
			}

			UIDungeonListNode node = SundriesFunc.GetComponent<UIDungeonListNode>( contents.gameObject );
			if ( node == null ) {
				Debug.LogError( "Can't Find UIDungeonNode" );
				continue;
			}

			node.SetNestInfo( table );

			AddRaidStageIndex.Add( (int)table.TableID );
		}
	}

	//-----------------------------------------------------
	void OnHelp()
	{
		Task<OperatorTask>.Instance.OnUIHelp( "Raid_Stage" );
	}
}
