using UnityEngine;

/// <summary>
/// The dragon road's view of the stage that comes next, after a stage's reward box: the next
/// stage's number, its reward's image and text. Going on starts the next stage; closing leaves the
/// road for the village.
/// </summary>
public class DL_NextStageRewardViewUI : GeneralUI
{
	public UILabel lblStage;
	public UISprite sprReward;
	public UILabel lblRewardDesc;

	THdragonroadstage m_kNextStage;

	public override void Open()
	{
		base.Open();

		DragonRoadTask task = Task<DragonRoadTask>.Instance;
		m_kNextStage = task != null ? task.GetStage( task.PresetID, task.StageNum + 1 ) : null;

		if( lblStage != null )
			lblStage.text = m_kNextStage != null ? m_kNextStage._Stage.ToString() : string.Empty;
		if( sprReward != null )
		{
			sprReward.enabled = m_kNextStage != null && !string.IsNullOrEmpty( m_kNextStage._StageRewardImg );
			if( sprReward.enabled )
				sprReward.spriteName = m_kNextStage._StageRewardImg;
		}
		if( lblRewardDesc != null )
			lblRewardDesc.text = m_kNextStage != null ? Singleton<UIStringMng>.Instance.GetString( m_kNextStage._StageRewardDesc ) : string.Empty;
	}

	// The next button: the road goes on with the next stage; at the road's end it is reset and goes
	// home.
	void OnClickNext()
	{
		if( m_kNextStage == null )
		{
			Task<DragonRoadTask>.Instance.RequestDragonRoadReset();
			OnClose();
			return;
		}

		Task<DragonRoadTask>.Instance.RequestDragonRoadStart( m_kNextStage.TableID );
		base.OnClose();
	}

	// Closing leaves the road for the village.
	public override void OnClose()
	{
		base.OnClose();

		Task<ItemTask>.Instance.ResetPlayerDungeonItemInfo();
		if( Task<DungeonTask>.Instance.dungeonFSM != null )
			Task<DungeonTask>.Instance.dungeonFSM.SendEvent( "VILLAGE" );
	}
}
