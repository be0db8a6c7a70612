using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of the dragon nests on the renewed screens: a node for each nest stage (dungeonset
/// rows of _DungeonType NEST), kept across opens. A node leads to the nest's information screen.
/// The Instance getter loads the screen through UIManager on first access.
/// </summary>
public class EnterNestSelectUIRE : GeneralUI
{
	static EnterNestSelectUIRE m_Instance = null;

	public static string _MY_NAME = "EnterNestSelectUIRE";

	public static bool _IS_INSTANCED { get { return m_Instance != null; } }

	public static EnterNestSelectUIRE Instance
	{
		get
		{
			if( m_Instance == null && MonoSingleton<UIManager>.instance.Load( _MY_NAME ) )
				m_Instance = MonoSingleton<UIManager>.instance.GetUIComponent<EnterNestSelectUIRE>( UIList.EnterNestSelectUIRE );
			return m_Instance;
		}
	}

	UIListPanel ListPanel;
	List<UIDungeonListNodeRE> m_listNode = new List<UIDungeonListNodeRE>();

	protected override void Awake()
	{
		m_Instance = this;
		ListPanel = SundriesFunc.GetComponentInChildren<UIListPanel>( gameObject );
		base.Awake();
	}

	void OnDestroy()
	{
		if( m_Instance == this )
			m_Instance = null;
	}

	public override void Open()
	{
		base.Open();
		RefreshList();
	}

	public override void StackOpen()
	{
		base.StackOpen();
		RefreshList();
	}

	void RefreshList()
	{
		if( ListPanel == null )
			return;

		foreach( ITableHeader header in Singleton<DnTableMng>.Instance.Value2ItemList<int>( "dungeonset", "_DungeonType", (int)Dungeon_Type.NEST, false, false ) ?? new List<ITableHeader>() )
		{
			THdungeonset row = header as THdungeonset;
			if( row == null )
				continue;

			UIDungeonListNodeRE node = m_listNode.Find( n => n != null && n.dungeonSetTableID == row.TableID );
			if( node != null )
			{
				node.RefreshDisplay();
				continue;
			}

			UIDragPanelContents content = ListPanel.AddItem();
			node = content != null ? SundriesFunc.GetComponent<UIDungeonListNodeRE>( content.gameObject ) : null;
			if( node == null )
			{
				Debug.LogError( "EnterNestSelectUIRE : no node for nest " + row.TableID );
				continue;
			}

			node.SetNestInfo( row );
			m_listNode.Add( node );
		}

		ListPanel.Grid.Reposition();
		ListPanel.MoveNode( 0 );
	}

	void OnHelp()
	{
		Task<OperatorTask>.Instance.OnUIHelp( "Nest_Stage" );
	}

	void OnBack()
	{
		OnClose();
	}
}
