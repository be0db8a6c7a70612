using UnityEngine;

/// <summary>
/// The revival screen of a dungeon (UIList.Revival_UI_Item): it opens when the whole party has
/// fallen (DnDungeonFrame), and the back key opens and closes it in a fight (DnMainFrame). It
/// offers to stand the party up again for the dragon stones of a revival
/// (GameModifire.COST_DUNGEON_REVIVE; the server takes them, DungeonTask.RequestDungeonRevive), which
/// only a fallen party can take and only with the stones in hand, or to leave the dungeon: the run
/// ends given up and its result is asked for (DungeonTask.RequestDungeonResult).
/// </summary>
public class Revival_UI_Item : GeneralUI
{
	public UILabel m_lblCost;
	public UIImageButton m_btnRevive;

	public override void Open()
	{
		base.Open();
		if( m_lblCost != null )
			m_lblCost.text = Singleton<UIStringMng>.Instance.GetStringFormat( 110051, GameModifire.COST_DUNGEON_REVIVE );
		if( m_btnRevive != null )
			m_btnRevive.isEnabled = IsPartyDown();
	}

	// Whether the one the player plays has fallen with the rest of the party.
	static bool IsPartyDown()
	{
		if( DnActor.s_LocalActor == null || !DnActor.s_LocalActor.State.IsDie() )
			return false;
		foreach( PartyTask.PartyMemberInfo info in Task<PartyTask>.Instance.GetTotalPartyMemberInfoList() )
		{
			if( info.mActor != null && !info.mActor.State.IsDie() )
				return false;
		}
		return true;
	}

	void OnClickRevive()
	{
		if( !IsPartyDown() )
			return;
		if( !Task<PlayerTask>.Instance.Inventory.IsEnoughCash( GameModifire.COST_DUNGEON_REVIVE ) )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5221 ) );
			return;
		}
		Task<DungeonTask>.Instance.RequestDungeonRevive();
	}

	void OnClickLeave()
	{
		OnClose();
		Task<DungeonTask>.Instance.StopAllPlayer();
		Task<DungeonTask>.Instance.RequestDungeonResult( false, eDUNGEON_RESULT.GIVE_UP );
	}
}
