/*
 * Shows the end-of-dungeon result screen and the short clear banner used in dungeon and dragon
 * road scenes. DungeonClearUI.Init plays a scale tween for a message. Its Update counts the wait
 * time and plays the tween back, and OnFinished then runs any callback and requests the dungeon
 * clear result or the dragon road end. DungeonClearResultUI.Init hides the battle HUD, fills the
 * title, missions, experience, gold and picked-up items, and starts coroutines that stagger the
 * mission display and pick a normal, already-completed or elite layout. Update and OpenResultBox
 * wait for IsEndEffectAni before enabling the touch screen or opening the result box, and the
 * button handlers reserve a UI to open before leaving through OnGoVillage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shared;

public class DungeonClearResultUI : GeneralUI
{
	public DungeonClearResultUI() : base() { }
	public new static string _MY_NAME = "DungeonClearResultUI";
	private static DungeonClearResultUI m_Instance = null;
	
	public const float ITEM_OPEN_WAIT_TIME = 1f;
	public const float REWARD_OPEN_WAIT_TIME = 0.4f;
	
	/// <summary>
	/// True once an instance has registered itself in Awake.
	/// </summary>
	public static bool _IS_INSTANCED
	{
		get
		{
			return m_Instance != null;
		}
	}
	
	public static DungeonClearResultUI Instance
	{
		get
		{
			// Opens the UI on demand through UIManager and calls OnClose at once, so reading
			// Instance does not leave the screen visible; Init shows it again with
			// NGUITools.SetActive.
			if (m_Instance == null &&
				Singleton<UIMng>.Instance != null)
			{
				m_Instance = MonoSingleton<UIManager>.instance.OpenUI(UIList.DungeonClearResultUI) as DungeonClearResultUI;
				m_Instance.OnClose();
			}
			return m_Instance;
		}
	}
	
	public UILabel m_lblTitle;
	public UIDraggablePanel m_dragpnlPickItem;
	public UIGrid m_gridPickItem;
	public UILabel m_TakeGoldLabel;
	public UILabel m_EventGold;
	/// <summary>
	/// Three slots that show the first three missions of MissionTask.listMission in order.
	/// </summary>
	public DungeonClearMissionItem[] missionSlot = new DungeonClearMissionItem[3];
	public UILabel m_TeamExp;
	public UILabel m_TeamLevel;
	public GameObject m_TeamLevelUp_Icon;
	/// <summary>
	/// Slot 0 is the local character; ShowResultGoldExp fills the other slots by their index in the
	/// total party list.
	/// </summary>
	public ClearResultPartyInfo[] m_ResultPartyInfo = new ClearResultPartyInfo[3];
	public MissionRewardItemInStageInfoUIRE[] mRewardItemArray;
	
	Vector3 m_vecRanklocalPosition = Vector3.zero;
	bool m_bEffectAniEnd = false;
	/// <summary>
	/// Set by ShowResultGoldExp when the local character's level differs from its level before the
	/// experience was applied.
	/// </summary>
	bool m_bChangeLevel = false;	
	THdungeonset mapItem = null;    
	
	/// <summary>
	/// Keeps OpenResultBox from opening the result box more than once per Init.
	/// </summary>
	bool mOpenResultBox = false;
	
	DungeonClearInfo dungeonClearInfo;
	
	AudioClip mResultSound;
	
	/// <summary>
	/// Dropped gold with the VIP bonus applied; SetPickupItemList subtracts the plain drop gold to
	/// get the bonus part.
	/// </summary>
	long m_nVIPSumGold = 0L;
	
	long m_nEventGold = 0L;
	
	/// <summary>
	/// Clear ranks already earned before this run; a value of 3 selects the already-completed
	/// layout and skips waiting on animations.
	/// </summary>
	byte preMissionRewardCount = 0;
	public GameObject m_RightTopAnchor;
	public GameObject m_LeftTopAnchor;
	public GameObject m_objTopAnchor;
	
	/// <summary>
	/// True for elite dungeons and also for nest dungeons.
	/// </summary>
	bool isElite = false;
	
	protected override void Awake()
	{
		base.Awake();
		m_Instance = this;
	}
	
	/// <summary>
	/// clearRankCount is the previously earned rank count; a negative teamEXP is shown as +0.
	/// </summary>
	public void Init( int nDungeonTalbeID, DnResSystemDungeonResult kResponse, byte clearRankCount, int teamEXP )
	{
		// Restores the local actor first, because the pickup, title and experience steps below all
		// read DnActor.s_LocalActor.
		DnActor.s_LocalActor = DnActor.s_LocalActorBackup;
		
		
		if( mRewardItemArray == null )
		{
			mRewardItemArray = new MissionRewardItemInStageInfoUIRE[3];
		}
		
		Task<AiBattleTask>.Instance.autoBattle = false;
		preMissionRewardCount = clearRankCount;
		
		m_lblTitle = SundriesFunc.GetComponentInChildren<UILabel>( this.gameObject, "Text_Title", true );
		mResultSound = Singleton<EtResMng>.Instance.Load<AudioClip>( "Sound/UI/UI_PvP_Victory", false );
		
		
		if( m_TeamLevelUp_Icon )
			m_TeamLevelUp_Icon.gameObject.SetActive(false);
		
		if( HUD_PlayerInfoUI._IS_INSTANCED )
		{
			HUD_PlayerInfoUI.Instance.m_FriendSkillSlot.DestroyActor();
			HUD_PlayerInfoUI.Instance.m_FriendSkillSlot.gameObject.SetActive( false );
			HUD_PlayerInfoUI.Instance.gameObject.SetActive(false);
		}
		
		if( PartyMemberInfoUI._IS_INSTANCED )
		{
			PartyMemberInfoUI.Instance.gameObject.SetActive(false);
		}
		
		if( HUD_DungeonSettingMenuUI._IS_INSTANCED )
		{
			HUD_DungeonSettingMenuUI.Instance.EnableDungeonTimer(false);
		}
		
		Task<PartyTask>.Instance.ClearPartyFriend();
		// Every party slot is hidden here; ShowResultGoldExp re-enables only the slots it fills.
		for( int i = 0; i < this.m_ResultPartyInfo.Length; i++ )
		{
			if( this.m_ResultPartyInfo[i] )
				this.m_ResultPartyInfo[i].gameObject.SetActive( false );
		}
		
		if( DnActor.s_LocalActor != null && DnActor.s_LocalActor is DnLocalPlayerActor )
		{
			(DnActor.s_LocalActor as DnLocalPlayerActor).ProcessPickUp( false );
		}
		
		MAAiReceiver.activeAllAI = false;
		
		NGUITools.SetActive( this.gameObject, true );
		
		// mapItem must be loaded before dungeonClearInfo is looked up by its TableID.
		mapItem = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( nDungeonTalbeID, false );
		
		dungeonClearInfo = Task<DungeonTask>.Instance.GetDungeonClearInfo(mapItem.TableID);
		
		if( mapItem != null )
		{
			// The duration is built from a seconds difference; minutes include the hours, so 3725
			// seconds shows as 62'5 and 125 seconds as 2'5.
			TimeSpan dungeonClearTimeSpan = new TimeSpan( 0, 0, Task<DungeonTask>.Instance.DungeonEndTime - Task<DungeonTask>.Instance.DungeonStartTime );
			
			m_lblTitle.text = string.Format( "({0}/[02FFC8]{1}'{2}[-])", Singleton<UIStringMng>.Instance.GetString( mapItem._Name ), dungeonClearTimeSpan.Hours * 60 + dungeonClearTimeSpan.Minutes, dungeonClearTimeSpan.Seconds );
		}
		
		List<DnMission> missionlist = Task< MissionTask >.Instance.listMission;
		DnMission mission = null;
		int iCompleteCount = 0;
		// Slots past the mission count are hidden and marked finished so IsEndEffectAni and
		// CheckEffectAni do not wait on them.
		for(int i =0;i< 3; ++i)
		{
			if(missionlist.Count <= i)
			{
				DnGUITools.SetActive(missionSlot[i].gameObject,false);
				missionSlot[i].SetFinish();
			}
			else
			{
				DnGUITools.SetActive(missionSlot[i].gameObject,true);
				mission = missionlist[i];
				missionSlot[i].SetMission(mission);
				if(mission.IsComplete)
				{
					++iCompleteCount;
				}
			}
		}

		isElite = Task<DungeonTask>.Instance.IsEliteDungeon(mapItem._Theme) || Task<DungeonTask>.Instance.IsNestDungeon();
		
		m_bEffectAniEnd = false;
		mOpenResultBox = false;
		
		if( this.m_TeamLevel )
			this.m_TeamLevel.text = string.Format( Singleton<UIStringMng>.Instance.GetString( 1869 ), kResponse.m_nTeamLevel );
		
		if(m_TeamLevelUp_Icon)
			this.m_TeamLevelUp_Icon.gameObject.SetActive(Task<PlayerTask>.Instance.TeamLevel < kResponse.m_nTeamLevel );
		
		if(m_TeamExp)
		{
			if( teamEXP < 0 )
				teamEXP = 0;
			m_TeamExp.text = string.Format("+{0}", teamEXP );
		}
		
		// Must run before SetPickupItemList, which combines the m_nVIPSumGold and m_nEventGold
		// values set here.
		ShowResultGoldExp( kResponse );
		SetPickupItemList();
		// Started by its method name as a string, so renaming the coroutine needs this string
		// changed too.
		StartCoroutine( "ShowMissionProgessBarRank" );
		
		if( ControllerHelper.Instance != null )
			ControllerHelper.Instance.EnableController( false );
		
		StartCoroutine( StartCharacterAction() );
		
		Singleton<EtSoundMng>.Instance.PlayBGM( mResultSound );
		
		if( DungeonMinimap.Instance != null )
		{
			if((DungeonMinimap.Instance as DungeonMinimap).gameObject != null)
				(DungeonMinimap.Instance as DungeonMinimap).gameObject.SetActive( false );
		}
		
		// Elite and nest runs take the elite layout even when all three ranks were already earned.
		if( isElite )
		{
			StartCoroutine( MakeAsElite() );
		}
		else if(preMissionRewardCount == 3)
		{
			StartCoroutine( MakeAsAlreadyCompleteNormal() );
		}
		else
		{
			StartCoroutine( MakeAsNormal() );
		}
		
	}
	
	/// <summary>
	/// Shows the left and top anchors and waits one frame before setting up the rewards. Reward i
	/// gets rank i+1, counts as achieved when i &lt; m_nClearRank and as previously received when i
	/// &lt; preMissionRewardCount. Example: clear rank 2 with one earned before gives reward 1
	/// achieved and received, reward 2 achieved and new, and reward 3 not achieved.
	/// </summary>
	IEnumerator MakeAsNormal()
	{
		m_LeftTopAnchor.SetActive( true );
		m_objTopAnchor.SetActive( true );
		TweenPosition tween =  this.m_RightTopAnchor.GetComponent<TweenPosition>();
		if( tween)
			tween.to.x = 180;

		yield return new WaitForEndOfFrame();
		dungeonClearInfo = Task<DungeonTask>.Instance.GetDungeonClearInfo(mapItem.TableID);
		
		for( int i = 0; i < 3; i++ ) {
			mRewardItemArray[i].Init(
				mapItem.TableID, i + 1, (dungeonClearInfo != null && i < dungeonClearInfo.m_nClearRank), (i < preMissionRewardCount) );
			mRewardItemArray[i].DIsp(false);
		}
	   
		yield break;
	}
	/// <summary>
	/// With no box animation to wait for, the touch screen is enabled straight away.
	/// </summary>
	IEnumerator MakeAsAlreadyCompleteNormal()
	{
		m_LeftTopAnchor.SetActive( false );
		m_objTopAnchor.SetActive( false );
		TweenPosition tween =  this.m_RightTopAnchor.GetComponent<TweenPosition>();
		if( tween)
			tween.to.x = 0;
		
		TouchScreenUI.Instance.Open(true);
		
		yield return null;
		
	}
	
	IEnumerator MakeAsElite()
	{
		
		m_LeftTopAnchor.SetActive( false );
		m_objTopAnchor.SetActive( false );
		TweenPosition tween =  this.m_RightTopAnchor.GetComponent<TweenPosition>();
		if( tween)
			tween.to.x = 0;
		
		TouchScreenUI.Instance.Open(true);
		
		yield return null;
		
	}
	
	void OnButtonVillage()
	{
		OnGoVillage();
	}
	
	/// <summary>
	/// Reserves the UI to open after returning to the village; a dungeon type not listed leaves
	/// ReserveEnter_UI unchanged.
	/// </summary>
	void OnButtonStage()
	{
		THdungeonset dungeon = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(Task<DungeonTask>.Instance.DungeonTableID, false);
		
		switch ((eDUNGEON_TYPE)dungeon._DungeonType)
		{
		case eDUNGEON_TYPE.NORMAL:
		case eDUNGEON_TYPE.ELITE:
			DnGameAttribute.ReserveEnter_UI = DnGameAttribute.Reserve_OpenUI.WorldMap;
			break;
		case eDUNGEON_TYPE.RAID:
			DnGameAttribute.ReserveEnter_UI = DnGameAttribute.Reserve_OpenUI.Raid;
			break;
		case eDUNGEON_TYPE.NEST:
			DnGameAttribute.ReserveEnter_UI = DnGameAttribute.Reserve_OpenUI.NestList;
			break;
		}
		
		OnGoVillage();
	}
	
	void OnButtonRetryStage()
	{
		DnGameAttribute.ReserveEnter_UI = DnGameAttribute.Reserve_OpenUI.SelectParty;
		
		OnGoVillage();
	}
	
	public void CloseUI()
	{
		NGUITools.SetActive( this.gameObject, false );
	}
	
	// Update is called once per frame
	void Update()
	{
		// Polls each frame until the animations end; IsEndEffectAni then sets m_bEffectAniEnd, so
		// the touch screen opens only once.
		if(isElite == false)
		{
			if(m_bEffectAniEnd == false)
			{
				if( IsEndEffectAni() )
				{
					TouchScreenUI.Instance.Open(true);
					
				}
			}
		}
	}
	
	/// <summary>
	/// Each existing slot starts its display one second after the previous one, after an initial
	/// one-second wait.
	/// </summary>
	IEnumerator ShowMissionProgessBarRank()
	{
		yield return new WaitForSeconds( 1f );	// 미션 정보 표시 대기
		for(int i = 0;i < 3;++i)
		{
			if(null == missionSlot[i])continue;
			missionSlot[i].BeginDisplay();
			yield return new WaitForSeconds( 1f );	// 1개씩 지연
		}
		yield return new WaitForSeconds( 1f );	// 미션 정보 표시 대기
		
	}
	
	/// <summary>
	/// index counts only the other members, skipping null entries and the local character. Example:
	/// with [local, A, B], index 1 reserves B's account unique.
	/// </summary>
	void ReservationMoveVillage( int index )
	{
		List<PartyTask.PartyMemberInfo> list = Task<PartyTask>.Instance.GetPartyMemberInfoList();
		if( null == list )
			return;
		
		int viewIndex = 0;
		for( int i = 0; i < list.Count; i++ )
		{
			PartyTask.PartyMemberInfo member = list[i];
			if( null == member )
				continue;
			
			if( DnActor.s_LocalActor.UniqueID == member.mCharacterUnique )
				continue;
			
			if( index == viewIndex )
			{
				Task<VillageTask>.Instance.ReservationAccountUnique = (member.mAccountUnique);
				break;
			}
			viewIndex++;
		}
	}
	
	/// <summary>
	/// Forces every slot still animating to finish and returns false if any had to be forced; the
	/// end flag is set either way.
	/// </summary>
	bool CheckEffectAni()
	{
		bool result = true;
		for( int i = 0; i < this.missionSlot.Length; ++i )
		{
			if( this.missionSlot[i].IsFinishAni == false )
			{
				this.missionSlot[i].SetFinish();
				result = false;
			}
		}
		m_bEffectAniEnd = true;
		return result;
	}
	
	/// <summary>
	/// Returns false while any mission slot is still animating. For each slot already done, a
	/// reward whose blind image is hidden and whose rank was reached gets its complete icon.
	/// </summary>
	bool IsEndEffectAni()
	{
		// 엘리트 던젼은 상자 애니매이션이 없으니 패스
		if(isElite)
		{
			m_bEffectAniEnd = true;
			return true;
		}
		
		
		// 이전에 3 클리어 했으면
		if(preMissionRewardCount == 3)
		{
			m_bEffectAniEnd = true;
			return true;
		}
		for(int i =0;i< missionSlot.Length;++i)
		{
			if(null != missionSlot[i] && false==missionSlot[i].IsFinishAni)
			{
				return false;
			}
			
			if( mRewardItemArray.Length > i &&
				null != mRewardItemArray[i] && 
				false == mRewardItemArray[i].blind_Image.activeSelf &&
				dungeonClearInfo != null &&
				i < dungeonClearInfo.m_nClearRank)
			{
				mRewardItemArray[i].SetCompleteIcon(true);
			}
		}
		m_bEffectAniEnd = true;
		
		return true;
		
	}
	
	/// <summary>
	/// Player dungeon item info is reset first; in the tutorial FSM only the IMAGE event is sent,
	/// and the UI and music stay on.
	/// </summary>
	public void OnGoVillage()
	{
		Task<ItemTask>.Instance.ResetPlayerDungeonItemInfo();
		
		if( Task<DungeonTask>.Instance.dungeonFSM.FsmName == "Tutorial" )
		{
			Task<DungeonTask>.Instance.dungeonFSM.SendEvent( "IMAGE" );
		}
		else
		{
			Task<DungeonTask>.Instance.dungeonFSM.SendEvent( "VILLAGE" );
			Singleton<EtSoundMng>.Instance.StopBGM();
			CloseUI();
		}
	}
	
	public void OnGoIsland()
	{
		Task<DungeonTask>.Instance.dungeonFSM.SendEvent( "ISLAND" );
		Singleton<EtSoundMng>.Instance.StopBGM();
		CloseUI();
	}
	
	/// <summary>
	/// Local level and rate are captured before UpdateExp so the slot can show old and new values.
	/// VIP gold is drop gold × (bonus rate / 10000 + 1), so 1000 gold at 2000 gives 1200. Other
	/// characters of the same account get DungeonTakeEXP × RELAY_CHARACTER_EXP_RATE / 10000 × (VIP
	/// exp rate / 10000 + 1), so 1000 exp at 5000 and 1000 gives 550.
	/// </summary>
	void ShowResultGoldExp( DnResSystemDungeonResult kResponse )
	{
		int originLevel = DnActor.s_LocalActor.State.Level;
		float originRate = (DnActor.s_LocalActor.State as DnPlayerState).GetExpRate();
		
		if( Task<PlayerTask>.Instance.Inventory.UsedDefaultKey )
		{
			m_nVIPSumGold = (long)( Task<ItemTask>.Instance.mPlayerDungeonItemInfo.mTotalDropGoldItem * ( DnVipSystem.GetBonusGoldRate( Task<PlayerTask>.Instance.VIPPoint ) / 10000f + 1f ) );
			
            m_nEventGold = kResponse.m_nBuffGold;
			
			(DnActor.s_LocalActor.State as DnPlayerState).UpdateExp( Task<DungeonTask>.Instance.DungeonTakeEXP, true );
			List<PartyTask.PartyMemberInfo> listActor = Task<PartyTask>.Instance.GetTotalPartyMemberInfoList();
			DnPlayerState actorState = null;
			// Starts at 1, skipping the first entry of the list; only characters of the logged-in
			// account other than the local one are credited.
			for( int i = 1; i < listActor.Count; i++ )
			{
				if( listActor[i].mAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique && DnActor.s_LocalActor.UniqueID != listActor[i].mCharacterUnique )
				{
					actorState = (listActor[i].mActor.State as DnPlayerState);
					
					if( actorState )
					{
						int originSubLevel = actorState.Level;
						float originSubRate = actorState.GetExpRate();
						
						float getSubExp = Task<DungeonTask>.Instance.DungeonTakeEXP * GameModifire.RELAY_CHARACTER_EXP_RATE / 10000f * ( DnVipSystem.GetBonusExpRate( Task<PlayerTask>.Instance.VIPPoint ) / 10000f + 1f );
						
						actorState.UpdateExp( (int)getSubExp, true );
						
						// Each credited character is made the current actor base in turn, and the
						// call after the loop restores the default.
						Task<PlayerTask>.Instance.ResetCurrentActorBase( listActor[i].mActor );
						
						int newSubLevel = actorState.Level;
						float newSubRate = actorState.GetExpRate();
						
						if( m_ResultPartyInfo[i] )
						{
							m_ResultPartyInfo[i].gameObject.SetActive( true );
							m_ResultPartyInfo[i].SetInfo( newSubLevel, newSubRate, originSubLevel, originSubRate, actorState.ClassID, false, (int)getSubExp, kResponse.m_nBuffExp );
						}
					}
				}
			}
			Task<PlayerTask>.Instance.ResetCurrentActorBase();
		}
		
		int newLevel = DnActor.s_LocalActor.State.Level;
		float newRate = (DnActor.s_LocalActor.State as DnPlayerState).GetExpRate();
		
		m_bChangeLevel = newLevel != originLevel;
		
		if( m_ResultPartyInfo[0] )
		{
			m_ResultPartyInfo[0].gameObject.SetActive( true );
			m_ResultPartyInfo[0].SetInfo( newLevel, newRate, originLevel, originRate, DnActor.s_LocalActor.State.ClassID, true, Task<DungeonTask>.Instance.DungeonTakeEXP, kResponse.m_nBuffExp );
		}
	}
	
	/// <summary>
	/// Clears the grid and then clones one mini item object per picked-up item, wiring drag to the
	/// grid parent's draggable panel and clicks to OnPickItemClick.
	/// </summary>
	void SetPickupItemList()
	{
		SundriesFunc.RefreshGridPanel( m_gridPickItem, string.Empty, true, true );
		GameObject itemObjRef = MonoSingleton<UIManager>.instance.GetCommonUIObj(CommonUIList.ItemObject_Mini);
		List<DnItem> itemList = Task<ItemTask>.Instance.mPlayerDungeonItemInfo.GetDungeonPickupItem();
		foreach( DnItem item in itemList )
		{
			GameObject itemObj = NGUITools.AddChild( m_gridPickItem.gameObject, itemObjRef );

			if (null == itemObj)
			{
				continue;
			}

			itemObj.AddComponent<UIDragPanelContents>();
			itemObj.GetComponent<UIDragPanelContents>().draggablePanel = m_gridPickItem.transform.parent.GetComponent<UIDraggablePanel>();
			// 추가해줄 die된 아이템들에 대해 스케일 조정
			itemObj.transform.localScale = itemObjRef.transform.localScale;
			itemObj.name = string.Format( "{0}{1}", (int)item.m_ItemGrade, item.name );

			ItemObject_Mini miniItem = itemObj.GetComponent<ItemObject_Mini>();
			if( miniItem )
			{
				miniItem.SetDnItem(item, false);
				miniItem.OnClickCBParam = OnPickItemClick;
			}
		}

		m_dragpnlPickItem.ResetPosition();
		m_gridPickItem.Reposition();

		if( m_TakeGoldLabel )
		{
			m_TakeGoldLabel.text = string.Format("{0:#,0}", Task<ItemTask>.Instance.mPlayerDungeonItemInfo.mTotalDropGoldItem );
		}

		// The event figure adds the VIP bonus to the buff gold. For example, buff 300 with VIP sum
		// 1200 and drop 1000 gives +500; zero or less disables the label.
		m_nEventGold += m_nVIPSumGold - Task<ItemTask>.Instance.mPlayerDungeonItemInfo.mTotalDropGoldItem;

		if(m_nEventGold > 0)
		{
			m_EventGold.text = string.Format( "(+{0:#,0})", m_nEventGold );
		}
		else
		{
			m_EventGold.enabled = false;
		}
	}

	void OnPickItemClick(ItemObject_Mini mini)
	{
		ItemInfoPopUI itemInfoUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.ItemInfoPopUI) as ItemInfoPopUI;
		itemInfoUI.SetItemAuto( mini.item, ItemInfoPopUI.WhereOpen.Dungeon, null );
	}
	
	/// <summary>
	/// Maps 0–3 completed missions to C, B, A and S; any other count falls back to Clear_A.
	/// </summary>
	string GetRankString( int nMissionclearCount )
	{
		switch( nMissionclearCount )
		{
		case 0: return "Clear_C";
		case 1: return "Clear_B";
		case 2: return "Clear_A";
		case 3: return "Clear_S";
		}
		return "Clear_A";
	}
	
	void OnLevelUpEffect()
	{
	}
	
	private IEnumerator StartCharacterAction()
	{
		// After one second, Random.Range(0, 2) on ints yields 0 or 1 and picks one of two win
		// actions.
		yield return new WaitForSeconds( 1f );
		
		
		if( DnActor.s_LocalActor != null && DnActor.s_LocalActor.Action != null )
		{
			int nRand = UnityEngine.Random.Range( 0, 2 );
			if( nRand == 0 )
				DnActor.s_LocalActor.Action.SetActionQueue( "PvP_Win1", 0, 2f, 0f );
			else
				DnActor.s_LocalActor.Action.SetActionQueue( "PvP_Win2", 0, 2f, 0f );
		}
	}
	
	/// <summary>
	/// Nest dungeons leave for the island at once; otherwise the box opens only after
	/// IsEndEffectAni and only once, hiding the touch screen first.
	/// </summary>
	void OpenResultBox()
	{
		if (Task<DungeonTask>.Instance.IsNestDungeon() == true)
		{
			OnGoIsland();
			return;
		}
		if(mOpenResultBox == false)
		{
			if( IsEndEffectAni())
			{
				TouchScreenUI.Instance.Open(false);
				mOpenResultBox = true;
				ClearResultBoxUI clearUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.ClearResultBoxUI) as ClearResultBoxUI;
				if(clearUI)
				{
					clearUI.Open(isElite);
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the slider effect only on party slots that ShowResultGoldExp made active.
	/// </summary>
	void EndAniRightAnchor()
	{
		for( int i = 0; i < this.m_ResultPartyInfo.Length; i++ )
		{
			if( this.m_ResultPartyInfo[i].gameObject.activeSelf )
				this.m_ResultPartyInfo[i].StartSliderEffect();
		}
	}
}

public class DungeonClearUI : GeneralUI
{
	private static DungeonClearUI m_Instance = null;
	
	public UILabel mlblMessage;
	
	public TweenScale mtsCtrl;
	
	public GameObject mCompleteEffect;
	
	/// <summary>
	/// Run once in OnFinished and then cleared.
	/// </summary>
	OnReturnCallBack callback;

	public delegate void OnReturnCallBack();
	
	
	bool mbShow = false;
	
	/// <summary>
	/// Seconds elapsed since the banner was shown; reset when the hide tween starts.
	/// </summary>
	float nOpenWaitTime = 0.0f;
	
	float mWaitTime = 0.0f;
	
	public new static string _MY_NAME = "DungeonClear_UI";
	
	public static bool _IS_INSTANCED
	{
		get
		{
			return m_Instance != null;
		}
	}
	
	/// <summary>
	/// Unlike the result UI, this never creates the instance and only logs an error when it is
	/// missing.
	/// </summary>
	public static DungeonClearUI Instance
	{
		get
		{
			if(m_Instance == null)
			{
				Debug.LogError("DungeonClearUI's instance is null !!!");
			}
			return m_Instance;
		}
	}
	
	/// <summary>
	/// The effect is parented to the banner and placed one unit lower in z. A null func keeps any
	/// callback already stored, and in the dungeon scene the HUD panels are hidden before the show
	/// tween plays.
	/// </summary>
	public void Init( string strMesage, Color messageColor, float wait_time = 5.0f, bool bUseEffect = false, OnReturnCallBack func = null )
	{
		mbShow = true;
		
		mWaitTime = wait_time;
		
		mlblMessage.color = messageColor;
		mlblMessage.text = strMesage;

		if( bUseEffect )
		{
			GameObject effect = Singleton<ObjectPoolMng>.Instance.Instantiate( this.mCompleteEffect );
			
			SundriesFunc.ChangeLayer( effect, "gui", null );
			
			Vector3 vPos = this.transform.position;
			vPos.z -= 1;
			
			effect.transform.parent = this.transform.transform;
			effect.transform.position = vPos;
			effect.SetActive( true );
		}
		
		if( func != null )
		{
			this.callback = func;
		}

		if( DnMainFrame.sceneType == DnMainFrame.SceneType.dungeon )
		{
			if( HUD_PlayerInfoUI._IS_INSTANCED )
			{
				HUD_PlayerInfoUI.Instance.m_FriendSkillSlot.gameObject.SetActive( false );
				HUD_PlayerInfoUI.Instance.gameObject.SetActive( false );
			}

			if( HUD_DungeonSettingMenuUI._IS_INSTANCED )
			{
				HUD_DungeonSettingMenuUI.Instance.gameObject.SetActive( false );
			}

			if( PartyMemberInfoUI._IS_INSTANCED )
			{
				PartyMemberInfoUI.Instance.gameObject.SetActive(false);
			}

            if (HUD_LobbyUI_Google._IS_INSTANCED)
            {
				HUD_LobbyUI_Google.Instance.gameObject.SetActive( false );
			}
		}

		mtsCtrl.Play( mbShow );
	}
	
	void Awake()
	{
		m_Instance = this;
		
	}
	
	void Update()
	{
		if(mbShow)
		{
			nOpenWaitTime += Time.deltaTime;
			
			// With the default wait of 5, the tween plays back after about five seconds of frames.
			if( mWaitTime <= nOpenWaitTime )
			{
				mbShow = false;
				mtsCtrl.Play( mbShow );
				nOpenWaitTime = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Acts only when the hide tween ends, so finishing the show tween is ignored. The callback
	/// runs before the result request, and only in the dungeon or dragon road scene is a request
	/// sent.
	/// </summary>
	void OnFinished()
	{
		if( mbShow == false )
		{
			OnClose();

			if( this.callback != null )
			{
				this.callback();
				this.callback = null;
			}

			if( DnMainFrame.sceneType == DnMainFrame.SceneType.dungeon )
			{
				Task<DungeonTask>.Instance.DestroyNavigationArrow();
				Task<DungeonTask>.Instance.StopAllPlayer();

				Task<DungeonTask>.Instance.RequestDungeonResult( false, eDUNGEON_RESULT.CLEAR );
			}
			else if( DnMainFrame.sceneType == DnMainFrame.SceneType.dragonroad )
			{
				Task<DragonRoadTask>.Instance.RequestDragonRoadEnd( true );
			}
		}
		
	}
}
