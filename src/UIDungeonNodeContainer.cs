/*
 * Two list panels and two node types for dungeon and raid lists. Each panel loads its own node
 * prefab into ProtoNode, at most once. Each node fills BossName its own way and, when clicked,
 * opens a different info window after the same stage-entry check.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 중첩된 던전 UIListPanel을 땜빵하기위한 UIDungeonListPanel
/// </summary>
public class UINestListPanel : UIListPanel
{
	#region overriding
	protected override void AddProtoItem()
	{
		// A prefab that is already set is kept, so repeated calls never reload it.
		if( ProtoNode != null ) return;

		ProtoNode = Singleton<EtResMng>.Instance.Load<GameObject>("UI/UINestNode", false);
	}
	#endregion
}
/// <summary>
/// 중첩된 던전 UIDungeonListNode를 땜빵하기위한 UIDungeonListNode
/// </summary>
public class UINestNode : UIDungeonListNode
{
	public override void SetNestInfo(THdungeonset tableInfo)
	{
		if( null == tableInfo ) return;
		
		base.SetNestInfo(tableInfo);
		
		// The base call fills strBossName first. Here it goes through string format 9255, while
		// UIRaidNode shows it as is.
		BossName.text = Singleton<UIStringMng>.Instance.GetStringFormat(9255, strBossName);
	}

	private void OnNestClick()
	{
		// A stage that can't be entered shows a message box with string 8812 and returns before
		// any window opens.
		if( false == Task<DungeonTask>.Instance.CanEnterStage( DeungeonInfo.TableID) )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString(8812) );
			return;
		}

		// If no EnterNestShowInfoUI instance exists, the click does nothing.
		if( null != EnterNestShowInfoUI.Instance )
		{
			EnterNestShowInfoUI.Instance.Open( DeungeonInfo );
		}
	}
}

/// <summary>
/// 중첩된 레이드 UIListPanel을 땜빵하기위한 UIRaidListPanel
/// </summary>
public class UIRaidListPanel : UIListPanel
{
	#region overriding
	protected override void AddProtoItem()
	{
		if( ProtoNode != null ) return;

		ProtoNode = Singleton<EtResMng>.Instance.Load<GameObject>("UI/UIRaidNode", false);
	}
	#endregion
}
/// <summary>
/// 중첩된 레이드 UIDungeonListNode를 땜빵하기위한 UIDungeonListNode
/// </summary>
public class UIRaidNode : UIDungeonListNode
{
	public override void SetNestInfo(THdungeonset tableInfo)
	{
		if (null == tableInfo) return;

		base.SetNestInfo(tableInfo);

		BossName.text = strBossName;
	}

	void OnRaidClick()
	{
		if(false == Task<DungeonTask>.Instance.CanEnterStage(DeungeonInfo.TableID))
		{
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(8812));
			return;
		}

		// If no EnterDungeonStageInfoUI instance exists, the click does nothing.
		if( null != EnterDungeonStageInfoUI.Instance )
		{
			EnterDungeonStageInfoUI.Instance.Open( DeungeonInfo );
		}
	}
}
