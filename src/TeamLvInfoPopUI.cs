/*
 * Fills an account summary popup from PlayerTask: nickname, team level and experience, total
 * battle power, character icon and VIP grade. Open fills the popup only when it is not already
 * active, and StackOpen fills it again when it returns to the top of the stack. The two buttons
 * open the VIP info UI and the cash store.
 */
using UnityEngine;

public class TeamLvInfoPopUI :GeneralUI 
{
	public UILabel AccoutName;		// 계정명
	public UILabel TeamLevel;		// 팀 레벨
	public UILabel TeamExp;		// 팀 EXP
	public UILabel TotalBattlePoint;		//  캐릭터 전투력 총합
	public UISprite CharIcon;				// 캐릭터 아이콘
	public UILabel VIPCount;			// VIP 회수
	public UISprite VIPIcon;			// VIP 아이콘


	public UIImageButton Btn_VIP;
	public UIImageButton Btn_DSBuy;
		
	private void SetInfo()
	{
		
		AccoutName.text = Task<PlayerTask>.Instance.NickName;
		TeamLevel.text = Singleton<UIStringMng>.Instance.GetStringFormat(5439,Task<PlayerTask>.Instance.TeamLevel);
		TeamExp.text = Singleton<UIStringMng>.Instance.GetStringFormat(10712,Task<PlayerTask>.Instance.TeamExp,DnTeamLevelSystem.GetTeamExp (Task<PlayerTask>.Instance.TeamLevel));

		// Adds up BattlePoint for every character in the list; characters with no matching actor
		// are skipped and add 0.
		int nTot =0;
		for(int i =0; i < Task<PlayerTask>.Instance.listCharacters.Count; i++)
		{
			DnActor actor = CSmartList<DnActor>.FindFromUniqueID(Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique);
			if( actor != null )
				nTot += actor.BattlePoint;
		}
		// Uses thousands separators, so 1234567 is shown as "1,234,567".
		TotalBattlePoint.text = string.Format("{0:#,0}", nTot);
		
		// Uses the local actor's type; any other type leaves the icon that was set before.
		switch( DnActor.s_LocalActor.State.actorType)
		{
		case DnActorState.ActorType.Warrior:
			CharIcon.spriteName = "Icon_L_CharactorIcon_01";
			break;
		case DnActorState.ActorType.Archer:
			CharIcon.spriteName = "Icon_L_CharactorIcon_02";
			break;
		case DnActorState.ActorType.Cleric:
			CharIcon.spriteName = "Icon_L_CharactorIcon_03";
			break;
		case DnActorState.ActorType.Sorceress:
			CharIcon.spriteName = "Icon_L_CharactorIcon_04";
			break;
		default:
			break;
		}
		
		VIPCount.text = Singleton<UIStringMng>.Instance.GetStringFormat(5439,Task<PlayerTask>.Instance.VIPGrade);
		THvip vip = DnVipSystem.GetVipResource(Task<PlayerTask>.Instance.VIPGrade);
		// The VIP icon changes only when a resource exists for the current grade.
		if( vip != null )	
			VIPIcon.spriteName =  vip._IconName ;

		Btn_VIP.ReInit();
		Btn_DSBuy.ReInit();
	}
	
	
	public override void Open()
    {
        if (isActive)
            return;

		// The labels are filled before base.Open, so the popup is complete when it appears.
		SetInfo();
		
        base.Open();
    }
	
	
	protected override void Close()
	{
		base.Close();
	}
	
	public override void OnClose()
	{
		base.OnClose();
	}
	
	public override void StackOpen()
	{
		base.StackOpen ();
		SetInfo();
	}
	
	void OnBtn_VIP() 
	{
		Debug.Log ("OnBtn_VIP");
		UIManager uiManager = MonoSingleton<UIManager>.instance;
		VIPInfoUI info = uiManager.OpenUI(UIList.VIPInfoUI)as VIPInfoUI;

		// SetInit is called only if the opened UI is a VIPInfoUI.
		if(info)	
			info.SetInit();


	}

	void OnBtn_DSBuy() 
	{
		Debug.Log ("OnBtn_DSBuy");
		UIManager uiManager = MonoSingleton<UIManager>.instance;
		uiManager.OpenUI(UIList.Shop_CashStoreUI);	
	}
	
}
