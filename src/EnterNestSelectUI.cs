/*
 * Shows the nest dungeon list. Open activates it, adds one list node for each nest-type dungeonset
 * row not yet listed, lays out the grid and scrolls to MoveIndex. AddNestStageIndex remembers the
 * table IDs already added, so later opens only append new rows and never remove or repeat nodes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EnterNestSelectUI : MonoBehaviour
{	
	public	static string					_MY_NAME  = "EnterNestSelectUI";

	private static EnterNestSelectUI		m_Instance;
	public	static bool						_IS_INSTANCED 		{ get { return m_Instance != null; } }
	public	static EnterNestSelectUI		Instance
	{										
		get									
		{									
			if ( m_Instance == null )
			{
				if ( Singleton<UIMng>.Instance != null )
					Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			}
			return m_Instance;
		}
	}
	
	#region Nest UI
	/// <summary>
	/// An ID is recorded only after its node has been set up, so a row whose AddItem or node lookup
	/// failed is tried again on the next Open.
	/// </summary>
	private List<int>		AddNestStageIndex	= new List<int>();
	
	private UIListPanel		ListPanel;
	#endregion
	
	void Awake()
	{
		m_Instance				= this;
		
		ListPanel				= SundriesFunc.GetComponentInChildren<UIListPanel>( this.gameObject, null );
	}
	
	void OnDestroy()
	{
		m_Instance				= null;
	}
	
	public void Open( int MoveIndex = 0 )
	{
		NGUITools.SetActive( this.gameObject, true );
		
		CheckPlayableNestStage();				// Nest UI List를 Add한다
		
		// The grid is laid out after new nodes are added, so MoveNode scrolls over their final
		// positions.
		ListPanel.Grid.Reposition();
		ListPanel.MoveNode( MoveIndex );
	}
	
	public void OnClose()
	{
		NGUITools.SetActive( this.gameObject, false );
	}
	
	#region Nest UI
	void CheckPlayableNestStage()
	{
		List<ITableHeader> NestTypeList = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "dungeonset", "_DungeonType", (int)Dungeon_Type.NEST );
		
		foreach( THdungeonset NestInfo in NestTypeList )
		{
			if ( AddNestStageIndex.Contains( NestInfo.TableID ) )	// 이미 추가했다면
				continue;
			
			UIDragPanelContents panel			= ListPanel.AddItem();			// Add Item을 해줌
			
			if ( panel == null )
			{
				Debug.LogError( "Can't AddItem" );
				continue;
			}
			
			UIDungeonListNode nestNode = SundriesFunc.GetComponent<UIDungeonListNode>(panel.gameObject);
			
			if ( nestNode == null )
			{
				Debug.LogError( "Can't Find UINestNode" );
				continue;
			}
			
			nestNode.SetNestInfo(NestInfo);					// UI를 Node에 설정
			
			AddNestStageIndex.Add( NestInfo.TableID );		// Show 한 Stage Index 보관
		}
	}
	#endregion
	
	void OnHelp()
	{
		Task<OperatorTask>.Instance.OnUIHelp( "Nest_Stage" );
	}
}
