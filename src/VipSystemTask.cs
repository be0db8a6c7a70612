/*
 * Client-side VIP state driven by server replies: a network operator routes item and system
 * responses to the DnRPC-tagged handlers. While the player is logged in on the web, Process
 * requests a party cost exemption reset once the stored reset time has passed, and it waits for
 * the reply before asking again. VIP test replies update points and cash and, when the computed
 * grade rises, send VIP_GRADE_UP. That reply then stores the grade and shifts the auto-clear and
 * altar ticket maxima by the difference between the old and new grade rows.
 */
using System;
using System.Collections;

public class VipSystemTask : Task<VipSystemTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	/// <summary>
	/// Bit i of this flag matches VIP grade i in the reward handler; it is set only from a
	/// successful VIP_REWARD_ITEM reply.
	/// </summary>
	public int m_nVipRewardItemFlag = 0;

	/// <summary>
	/// VIP 파티 홍보 비용절감
	/// </summary>
	public int VIP_PartyCostCount { get; set; }
	public int VIP_PartyCostExemptionDate { get; set; }
	/// <summary>
	/// Blocks repeat reset requests while one is pending; only a successful reset reply clears it.
	/// </summary>
	private bool m_bRequestWaitVIPPartyCost = false;

	private SecureIntState _encryptedAutoSkill = new SecureIntState(int.MaxValue);
	public int AutoSkillEnable
	{
		get { return _encryptedAutoSkill.GetValue(); }
		set { _encryptedAutoSkill.SetValue(value); }
	}

	public VipSystemTask()
	{
		NetMsgOperator = new DnNetMsgOperator(this);
		Instance = this;
	}

	public override void Initialize()
	{
		base.Initialize();
		VIP_PartyCostExemptionDate = 0;
		VIP_PartyCostCount = 0;
	}

	public override void Process()
	{
		base.Process();
		if (!Singleton<PmNetworkManager>.Instance.IsLoginWeb)
			return;

		RefreshVIPPartyCostProcess();
	}

	public int RemainPartyCostResetSeconds
	{
		get
		{
			// Seconds until the reset time, clamped at 0. With an exemption date of 1000 and
			// NowDiffSeconds at 940 this returns 60, and once NowDiffSeconds passes 1000 it
			// returns 0.
			return Math.Max(VIP_PartyCostExemptionDate - Singleton<PmNetworkManager>.Instance.NowDiffSeconds(), 0);
		}
	}

	void RefreshVIPPartyCostProcess()
	{
		if( m_bRequestWaitVIPPartyCost )
			return;

		// Both values are 0 after Initialize, so the first processed frame after login sends a
		// request as soon as NowDiffSeconds is positive.
		if( Singleton<PmNetworkManager>.Instance.NowDiffSeconds() > VIP_PartyCostExemptionDate )
		{
			m_bRequestWaitVIPPartyCost = true;
			Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.RESET_PARTY_COST_EXEMPTION_CNT );
		}
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.RESET_PARTY_COST_EXEMPTION_CNT)]
	void OnResItem_ResetPartyCostExemptionCnt(DnResResetPartyCostExemptionCnt kResponse)
	{
		UnityEngine.Debug.Log(string.Format("[RESET_PARTY_COST_EXEMPTION_CNT] RESULT : {0}/{1}/{2}", kResponse.m_nResult, kResponse.m_nPartyCostExemptionCnt, kResponse.m_nPartyCostExemptionUpdateDate));
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		// Stores the server's count and next reset time, which RefreshVIPPartyCostProcess compares
		// against on later frames.
		VIP_PartyCostCount = kResponse.m_nPartyCostExemptionCnt;
		VIP_PartyCostExemptionDate = kResponse.m_nPartyCostExemptionUpdateDate;

		m_bRequestWaitVIPPartyCost = false;
	}


	[DnRPC_Item(DnProtocol.eSubCommand_Item.VIP_REWARD_ITEM)]
	void OnRes_VipRewardItem(DnResRewardVipItem kResponse)
	{
		UnityEngine.Debug.Log(string.Format("[VIP_REWARD_ITEM] RESULT : {0}/{1}", kResponse.m_nResult, kResponse.m_VipRewardItemFlag));
		if(kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString(5019), string.Format("{0}\n ErrorCode : {1}", Singleton<UIStringMng>.Instance.GetString(13970), kResponse.m_nResult) );
			return;
		}
		
		System.Collections.BitArray bit = DnVipSystemHelper.ToBitArray(kResponse.m_VipRewardItemFlag);
		// Checks bits 0 through the maximum grade inclusive, hence the + 1, only to log which ones
		// are set.
		for(int i = 0; i < DnVipSystem.GetMaxVipGrade() + 1; i++)
		{
			if( bit.Get( i ) )
			{
				UnityEngine.Debug.Log( string.Format("[VIP_REWARD_ITEM] RESULT : {0}", i ) );
			}
		}

		Task<VipSystemTask>.Instance.m_nVipRewardItemFlag = kResponse.m_VipRewardItemFlag;

		VIPInfoUI.Instance.ReFreshItemInfo();
        //Check That Has Post
        Task<PostTask>.Instance.CheckRequestPost();
	}

	[DnRPC_System(DnProtocol.eSubCommand_System.AUTO_COMBAT)]
	void OnRes_AutoCombat(DnResAutoCombat kResponse)
	{
		UnityEngine.Debug.Log(string.Format("[AUTO_COMBAT] RESULT : {0}", kResponse.m_nResult));
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			AutoSkillEnable = 1;
			return;
		}
		
		AutoSkillEnable = 1;
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.VIP_TEST)]
	void OnRes_VipTest(DnResVipTest kResponse)
	{
		if(kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			return;
		}
		
		Task<PlayerTask>.Instance.VIPPoint = kResponse.m_nVipPointResult;
		
		Task<PlayerTask>.Instance.Inventory.SetCash(kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash);
		
		int grade = 0;
		DnVipSystem.GetVipGrade(Task<PlayerTask>.Instance.VIPPoint, ref grade);
		// This branch only requests the grade change; VIPGrade itself is stored when the
		// VIP_GRADE_UP reply arrives.
		if(grade > Task<PlayerTask>.Instance.VIPGrade) //Grad Up
		{
			DnReqVipGradeUp reqGradeUp = new DnReqVipGradeUp();
			reqGradeUp.m_nVipGrade = grade;
			
			Singleton<PmNetworkManager>.Instance.SendWebPacketSystem(DnProtocol.eSubCommand_System.VIP_GRADE_UP, 
			                                                         reqGradeUp);
			
			VIPGradeUI gradeUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.VIPGradeUI) as VIPGradeUI;
			if(gradeUI)
			{
				gradeUI.Open(DnVipSystem.GetVipResource(grade));
			}
			
			HUD_LobbyUI_Left.Instance.Update_VIPGradeLabel(DnVipSystem.GetVipResource(grade));
			HUD_LobbyUI_Left.Instance.SetVIPLevel(grade);
		}
	}
	
	[DnRPC_System(DnProtocol.eSubCommand_System.VIP_GRADE_UP)]
	void OnRes_VipGradeUp(DnResVipGradeUp kResponse)
	{
		UnityEngine.Debug.Log(string.Format("[VIP_GRADE_UP] RESULT : {0}/{1}/{2}/{3}", 
		                                    kResponse.m_nResult,
		                                    kResponse.m_nVipGrade,
		                                    kResponse.m_nCurrentDungeonAutoClearCnt,
		                                    kResponse.m_nCurrentnAltarTicketCnt));
		
		if(kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString(5019), string.Format("{0}\n ErrorCode : {1}", Singleton<UIStringMng>.Instance.GetString(13956), kResponse.m_nResult) );
			return;
		}
		
		// The previous grade's row is read before VIPGrade is overwritten; a missing row counts as
		// 0 for both bonuses.
		THvip prevVip = DnVipSystem.GetVipResource(Task<PlayerTask>.Instance.VIPGrade);
		int prevAutoClear = 0;
		int prevTicket = 0;
		if (prevVip != null)
		{
			prevAutoClear = prevVip._AutoClear;
			prevTicket = prevVip._AltarTicket;
		}

		Task<PlayerTask>.Instance.VIPGrade = kResponse.m_nVipGrade;
		
		THvip itemVip = DnVipSystem.GetVipResource(Task<PlayerTask>.Instance.VIPGrade);
		if(null == itemVip)
		{
			// If the new grade has no row, the grade is still stored, but the counts and HUD stay
			// as they were.
			return ;
		}

		int Value = Task<TimeCountTask>.Instance.GetMaxCount(eTIME_COUNT.CLEAR_INSTANCE);
		// Max counts shift by the difference between grade rows: a max of 7 with _AutoClear going
		// from 2 to 5 becomes 10. Current counts are taken straight from the server.
		Value = Value + (itemVip._AutoClear - prevAutoClear);
		Task<TimeCountTask>.Instance.SetMaxCount(eTIME_COUNT.CLEAR_INSTANCE, (short)Value);
		Task<TimeCountTask>.Instance.SetCurrentCount(eTIME_COUNT.CLEAR_INSTANCE, kResponse.m_nCurrentDungeonAutoClearCnt);

		Value = Task<TimeCountTask>.Instance.GetMaxCount(eTIME_COUNT.ALTAR_DRAGON);
		Value = Value + (itemVip._AltarTicket - prevTicket);
		Task<TimeCountTask>.Instance.SetMaxCount(eTIME_COUNT.ALTAR_DRAGON, (short)Value);
		Task<TimeCountTask>.Instance.SetCurrentCount(eTIME_COUNT.ALTAR_DRAGON, kResponse.m_nCurrentnAltarTicketCnt);
		
		HUD_LobbyUI_Left.Instance.Update_VIPGradeLabel(DnVipSystem.GetVipResource(Task<PlayerTask>.Instance.VIPGrade));
		HUD_LobbyUI_Left.Instance.SetVIPLevel(Task<PlayerTask>.Instance.VIPGrade);
	}
}
