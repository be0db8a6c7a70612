using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of the dungeons: the player's records (the clear rank of every stage cleared, the
/// theme rewards taken), the rules of the world map that follow from them (which stage and theme
/// can be entered, the stars of a theme), and the run: the server makes the dungeon for the stage
/// and party chosen (MAKE_DUNGEON), the player enters it (ENTER_DUNGEON), and its result
/// (DUNGEON_RESULT) updates the records and opens the result screens.
///
/// The stages are the dungeonset rows: a stage belongs to a theme (_Theme, a theme row), a theme
/// to a theme group (THtheme._ThemeGroupID); a stage opens once the stage _EnterClearID is
/// cleared. The elite themes and groups are the normal ones plus EnterDungeonWorldUINew's
/// ELITE_THEME_GAP.
/// </summary>
public class DungeonTask : Task<DungeonTask>, IDnNetMsg, IDnNetMsgWorker
{
	// Whether a class suits the stage, from the stage's recommendation columns.
	public enum eCLASSTYPE_RECOMMAND
	{
		NONE			= 0,
		RECOMMAND		= 1,
		NOT_RECOMMAND	= 2,
	}

	// The dungeonset table's _DungeonType; the numbers are those of eDUNGEON_TYPE.
	public enum eDungeonType
	{
		None		= 0,
		Normal		= 1,
		Raid		= 2,
		Tutorial	= 3,
		Nest		= 4,
		Elite		= 5,
	}

	// The ranks (stars) a stage is cleared with at most.
	public const int MAX_CLEAR_RANK = 3;

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	/// <summary>
	/// The state machine of the dungeon's scene; its scene sets it.
	/// </summary>
	public PlayMakerFSM dungeonFSM;

	/// <summary>
	/// The stage chosen, and the stage of the run.
	/// </summary>
	public int DungeonTableID { get; set; }

	/// <summary>
	/// The dungeon the server made for the run (it stays for the extra pick of the result's boxes);
	/// 0 before the first.
	/// </summary>
	public int DungeonUnique { get; private set; }

	/// <summary>
	/// The seed the server gave the run, which the party shares.
	/// </summary>
	public int RandomSeed { get; private set; }

	/// <summary>
	/// When the run started and ended, in the server's seconds.
	/// </summary>
	public int DungeonStartTime { get; private set; }
	public int DungeonEndTime { get; private set; }

	/// <summary>
	/// The experience the player's actor has taken in the run.
	/// </summary>
	public int DungeonTakeEXP { get; set; }

	/// <summary>
	/// Whether the last entry was the party's entry again into the same stage; a change of the
	/// party clears it.
	/// </summary>
	public bool RE_ENTER_DUNGEON { get; set; }

	Dictionary<int, DungeonClearInfo> m_dicClearInfo = new Dictionary<int, DungeonClearInfo>();
	Dictionary<int, DungeonThemeRewardInfo> m_dicThemeReward = new Dictionary<int, DungeonThemeRewardInfo>();

	// Whether a run is entered and waits for its result.
	bool m_bWaitResult = false;
	// The clear rank the stage of the run had before the run.
	byte m_nPrevClearRank = 0;
	// The clear rank sent with the result.
	byte m_nSendClearRank = 0;
	// The stage stars before the last result, for the star guide's news.
	int m_nPrevTotalClearRank = -1;
	// The boxes of the result and the one the player got.
	DnItemNet[] m_arrClearRewardItem = new DnItemNet[0];
	// The monsters the run has defeated, by monster row.
	Dictionary<int, short> m_dicMonsterKill = new Dictionary<int, short>();

	public DungeonTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		DungeonTableID = 0;
		DungeonUnique = 0;
		RandomSeed = 0;
		DungeonStartTime = 0;
		DungeonEndTime = 0;
		DungeonTakeEXP = 0;
		RE_ENTER_DUNGEON = false;
		m_bWaitResult = false;
		m_dicClearInfo.Clear();
		m_dicThemeReward.Clear();
		m_nPrevClearRank = 0;
		m_nSendClearRank = 0;
		m_nPrevTotalClearRank = -1;
		m_arrClearRewardItem = new DnItemNet[0];
		m_dicMonsterKill.Clear();
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	#region Table

	// The stages, in table order.
	static IEnumerable<THdungeonset> DungeonSets()
	{
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "dungeonset" );
		if( table == null )
			yield break;

		foreach( ITableHeader header in table.Values )
		{
			THdungeonset row = header as THdungeonset;
			if( row != null )
				yield return row;
		}
	}

	static IEnumerable<THtheme> Themes()
	{
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "theme" );
		if( table == null )
			yield break;

		foreach( ITableHeader header in table.Values )
		{
			THtheme row = header as THtheme;
			if( row != null )
				yield return row;
		}
	}

	static THdungeonset GetDungeonSet( int nTableID )
	{
		return Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( nTableID, false );
	}

	#endregion

	#region Records

	public DungeonClearInfo GetDungeonClearInfo( int nDungeonTableID )
	{
		DungeonClearInfo info;
		m_dicClearInfo.TryGetValue( nDungeonTableID, out info );
		return info;
	}

	public bool IsClearStage( int nDungeonTableID )
	{
		DungeonClearInfo info = GetDungeonClearInfo( nDungeonTableID );
		return info != null && info.m_nClearRank > 0;
	}

	/// <summary>
	/// Whether the stage can be entered: it is there, the team's level is high enough for it, and
	/// the stage it waits for is cleared.
	/// </summary>
	public bool CanEnterStage( int nDungeonTableID )
	{
		THdungeonset row = GetDungeonSet( nDungeonTableID );
		if( row == null )
			return false;

		if( !DnTeamLevelSystem.IsDungeonEnter( nDungeonTableID, Task<PlayerTask>.Instance.TeamLevel ) )
			return false;

		return row._EnterClearID <= 0 || IsClearStage( row._EnterClearID );
	}

	/// <summary>
	/// Whether the group's first stage can be entered.
	/// </summary>
	public bool CanEnterThemeGroup( int nThemeGroupID )
	{
		int nThemeID = GetMinOrMaxThemeIDInThemeGroup( nThemeGroupID, true );
		if( nThemeID == 0 )
			return false;

		int nStageID = GetMinOrMaxStageIDInThemeID( nThemeID, true );
		return nStageID != 0 && CanEnterStage( nStageID );
	}

	/// <summary>
	/// Whether the theme has stages.
	/// </summary>
	public bool HasDungeon( int nThemeID )
	{
		foreach( THdungeonset row in DungeonSets() )
		{
			if( row._Theme == nThemeID )
				return true;
		}
		return false;
	}

	/// <summary>
	/// Whether the theme is one of elite stages.
	/// </summary>
	public bool IsEliteDungeon( int nThemeID )
	{
		foreach( THdungeonset row in DungeonSets() )
		{
			if( row._Theme == nThemeID )
				return row._DungeonType == (int)eDUNGEON_TYPE.ELITE;
		}
		return nThemeID > EnterDungeonWorldUINew.ELITE_THEME_GAP;
	}

	/// <summary>
	/// Whether the stage of the run is a nest.
	/// </summary>
	public bool IsNestDungeon()
	{
		THdungeonset row = GetDungeonSet( DungeonTableID );
		return row != null && row._DungeonType == (int)eDUNGEON_TYPE.NEST;
	}

	/// <summary>
	/// Whether the stage of the run is a raid.
	/// </summary>
	public bool IsRaidDungeon()
	{
		THdungeonset row = GetDungeonSet( DungeonTableID );
		return row != null && row._DungeonType == (int)eDUNGEON_TYPE.RAID;
	}

	/// <summary>
	/// Whether the stage is the last of the normal stages, or of the elite ones (bElite).
	/// </summary>
	public bool IsLastStage( int nDungeonTableID, bool bElite )
	{
		int nType = (int)( bElite ? eDUNGEON_TYPE.ELITE : eDUNGEON_TYPE.NORMAL );
		int nLast = 0;
		foreach( THdungeonset row in DungeonSets() )
		{
			if( row._DungeonType == nType && row.TableID > nLast )
				nLast = row.TableID;
		}
		return nLast != 0 && nDungeonTableID >= nLast;
	}

	/// <summary>
	/// The theme of the furthest stage cleared, of the normal stages or of the elite ones (bElite);
	/// 0 when none is cleared.
	/// </summary>
	public int GetBestPlayThemeID( bool bElite )
	{
		int nType = (int)( bElite ? eDUNGEON_TYPE.ELITE : eDUNGEON_TYPE.NORMAL );
		int nBest = 0;
		int nTheme = 0;
		foreach( THdungeonset row in DungeonSets() )
		{
			if( row._DungeonType != nType || !IsClearStage( row.TableID ) )
				continue;
			if( row.TableID > nBest )
			{
				nBest = row.TableID;
				nTheme = row._Theme;
			}
		}
		return nTheme;
	}

	/// <summary>
	/// The first (bMin) or last stage of the theme; 0 when it has none.
	/// </summary>
	public int GetMinOrMaxStageIDInThemeID( int nThemeID, bool bMin )
	{
		int nResult = 0;
		foreach( THdungeonset row in DungeonSets() )
		{
			if( row._Theme != nThemeID )
				continue;
			if( nResult == 0 || ( bMin ? row.TableID < nResult : row.TableID > nResult ) )
				nResult = row.TableID;
		}
		return nResult;
	}

	/// <summary>
	/// The first (bMin) or last theme of the group; 0 when it has none.
	/// </summary>
	public int GetMinOrMaxThemeIDInThemeGroup( int nThemeGroupID, bool bMin )
	{
		int nResult = 0;
		foreach( THtheme row in Themes() )
		{
			if( row._ThemeGroupID != nThemeGroupID )
				continue;
			if( nResult == 0 || ( bMin ? row.TableID < nResult : row.TableID > nResult ) )
				nResult = row.TableID;
		}
		return nResult;
	}

	/// <summary>
	/// The group of the theme. A theme that is not there (0 when nothing is played yet) belongs to
	/// the group of the first theme.
	/// </summary>
	public int GetThemeGroupIDToThemeID( int nThemeID )
	{
		THtheme theme = Singleton<DnTableMng>.Instance.GetItem<THtheme>( nThemeID, false );
		if( theme != null )
			return theme._ThemeGroupID;

		THtheme first = null;
		foreach( THtheme row in Themes() )
		{
			if( first == null || row.TableID < first.TableID )
				first = row;
		}
		return first != null ? first._ThemeGroupID : 0;
	}

	/// <summary>
	/// The stars of the theme: the clear ranks of its stages together.
	/// </summary>
	public int GetThemeGroupClearRankCount( int nThemeID )
	{
		int nCount = 0;
		foreach( THdungeonset row in DungeonSets() )
		{
			if( row._Theme != nThemeID )
				continue;
			DungeonClearInfo info = GetDungeonClearInfo( row.TableID );
			if( info != null )
				nCount += info.m_nClearRank;
		}
		return nCount;
	}

	/// <summary>
	/// All the stage stars of the player; bIncludeElite counts those of the elite stages too.
	/// </summary>
	public int GetTotalClearRankCount( bool bIncludeElite = true )
	{
		int nCount = 0;
		foreach( DungeonClearInfo info in m_dicClearInfo.Values )
		{
			if( !bIncludeElite )
			{
				THdungeonset row = GetDungeonSet( info.m_nDungeonTableID );
				if( row != null && row._DungeonType == (int)eDUNGEON_TYPE.ELITE )
					continue;
			}
			nCount += info.m_nClearRank;
		}
		return nCount;
	}

	/// <summary>
	/// Whether the last result brought the stars to a new step of the star guide (a growup row).
	/// </summary>
	public bool IsNewStageStarReward()
	{
		if( m_nPrevTotalClearRank < 0 )
			return false;

		int nTotal = GetTotalClearRankCount();
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "growup" );
		if( table == null )
			return false;

		foreach( ITableHeader header in table.Values )
		{
			THgrowup row = header as THgrowup;
			if( row != null && row._StageStar > m_nPrevTotalClearRank && row._StageStar <= nTotal )
				return true;
		}
		return false;
	}

	/// <summary>
	/// Whether reward nIndex (1 to 3) of the theme is taken.
	/// </summary>
	public bool IsGetThemeRankReward( int nThemeID, int nIndex )
	{
		DungeonThemeRewardInfo info;
		if( !m_dicThemeReward.TryGetValue( nThemeID, out info ) || info.m_bReward == null )
			return false;
		return nIndex >= 1 && nIndex <= info.m_bReward.Length && info.m_bReward[nIndex - 1];
	}

	/// <summary>
	/// Whether the stage's special reward is taken, so that only its star reward is left.
	/// </summary>
	public bool IsRewardCash( int nDungeonTableID )
	{
		DungeonClearInfo info = GetDungeonClearInfo( nDungeonTableID );
		return info != null && info.m_bRewardSpecial;
	}

	/// <summary>
	/// Whether the class suits the stage chosen (THdungeonset._Wrecommend, _Arecommend,
	/// _Srecommend, _Crecommend for the warrior, archer, sorceress and cleric).
	/// </summary>
	public eCLASSTYPE_RECOMMAND GetActorCondition( DnActorState.ActorType eType )
	{
		THdungeonset row = GetDungeonSet( DungeonTableID );
		if( row == null )
			return eCLASSTYPE_RECOMMAND.NONE;

		int nValue = 0;
		switch( eType )
		{
		case DnActorState.ActorType.Warrior:	nValue = row._Wrecommend;	break;
		case DnActorState.ActorType.Archer:		nValue = row._Arecommend;	break;
		case DnActorState.ActorType.Sorceress:	nValue = row._Srecommend;	break;
		case DnActorState.ActorType.Cleric:		nValue = row._Crecommend;	break;
		}

		if( nValue == (int)eCLASSTYPE_RECOMMAND.RECOMMAND )
			return eCLASSTYPE_RECOMMAND.RECOMMAND;
		if( nValue == (int)eCLASSTYPE_RECOMMAND.NOT_RECOMMAND )
			return eCLASSTYPE_RECOMMAND.NOT_RECOMMAND;
		return eCLASSTYPE_RECOMMAND.NONE;
	}

	/// <summary>
	/// The furthest stage of the kind that can be entered; 0 when none can.
	/// </summary>
	public int GetLastCanEnterDungeon( eDUNGEON_TYPE eType )
	{
		int nLast = 0;
		foreach( THdungeonset row in DungeonSets() )
		{
			if( row._DungeonType == (int)eType && row.TableID > nLast && CanEnterStage( row.TableID ) )
				nLast = row.TableID;
		}
		return nLast;
	}

	#endregion

	#region Saved choices

	static string ClickDungeonKey( eDUNGEON_TYPE eType )
	{
		return string.Format( "{0}_ClickDungeonID_{1}", DnGameAttribute.PlayerPrefsUniqueKey(), (int)eType );
	}

	/// <summary>
	/// Remembers the stage chosen as the last one clicked of its kind, so that the village stops
	/// telling of it as new.
	/// </summary>
	public void SaveClickDungeonID()
	{
		THdungeonset row = GetDungeonSet( DungeonTableID );
		if( row == null )
			return;

		PlayerPrefs.SetInt( ClickDungeonKey( (eDUNGEON_TYPE)row._DungeonType ), DungeonTableID );
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The last stage of the kind clicked; 0 before the first.
	/// </summary>
	public int LoadClickDungeonID( eDUNGEON_TYPE eType )
	{
		return PlayerPrefs.GetInt( ClickDungeonKey( eType ), 0 );
	}

	/// <summary>
	/// Remembers the theme last shown on the world map.
	/// </summary>
	public void SaveThemeID( int nThemeID )
	{
		PlayerPrefs.SetInt( DnGameAttribute.PlayerPrefsUniqueKey() + "_ThemeID", nThemeID );
		PlayerPrefs.Save();
	}

	public int LoadThemeID()
	{
		return PlayerPrefs.GetInt( DnGameAttribute.PlayerPrefsUniqueKey() + "_ThemeID", 0 );
	}

	#endregion

	#region The run

	/// <summary>
	/// Whether the red zone of the run is open: the player has reached the last room, where its
	/// boss waits, and only the boss's gauge shows.
	/// </summary>
	public bool IsRedZoneOpen()
	{
		if( DnMainFrame.sceneType != DnMainFrame.SceneType.dungeon )
			return false;
		DnRandomDungeon dungeon = Singleton<DnRandomDungeon>.Instance;
		return dungeon.IsInitializeDungeon && dungeon.IsInLastRoom();
	}

	/// <summary>
	/// A monster of the run (its monster row) has fallen; the result tells the server.
	/// </summary>
	public void AddMonsterKill( int nMonsterID )
	{
		short nCount;
		m_dicMonsterKill.TryGetValue( nMonsterID, out nCount );
		m_dicMonsterKill[nMonsterID] = (short)( nCount + 1 );
	}

	/// <summary>
	/// Revives the party that has fallen, for the dragon stones of a revival
	/// (GameModifire.COST_DUNGEON_REVIVE), which the server takes.
	/// </summary>
	public void RequestDungeonRevive()
	{
		DnReqSystemDungeonRevive kRequest = new DnReqSystemDungeonRevive();
		kRequest.m_IsAllRevive = true;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.DUNGEON_REVIVE, kRequest );
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_REVIVE )]
	void OnResDungeonRevive( DnResSystemDungeonRevive kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetCash( kInventory.ChargeCash - kResponse.m_nCostChargeCash, kInventory.GameCash - kResponse.m_nCostGameCash );

		// The party stands up again with full hit points and mana.
		List<DnActor> listActor = new List<DnActor>();
		if( DnActor.s_LocalActor != null )
			listActor.Add( DnActor.s_LocalActor );
		foreach( PartyTask.PartyMemberInfo info in Task<PartyTask>.Instance.GetTotalPartyMemberInfoList() )
		{
			if( info.mActor != null && !listActor.Contains( info.mActor ) )
				listActor.Add( info.mActor );
		}
		foreach( DnActor actor in listActor )
		{
			if( kResponse.m_IsAllRevive || actor == DnActor.s_LocalActor )
				actor.Revive();
		}

		MonoSingleton<UIManager>.instance.CloseUI( UIList.Revival_UI_Item );
	}

	/// <summary>
	/// Takes away the arrow that shows the way through the dungeon.
	/// </summary>
	public void DestroyNavigationArrow()
	{
		GameObject arrow = GameObject.Find( "NavigationArrow" );
		if( arrow != null )
			Object.Destroy( arrow );
	}

	/// <summary>
	/// Stops the player's actor and the party's where they stand, and the automatic battle.
	/// </summary>
	public void StopAllPlayer()
	{
		if( Task<AiBattleTask>.Instance != null )
			Task<AiBattleTask>.Instance.autoBattle = false;

		List<DnActor> listActor = new List<DnActor>();
		if( DnActor.s_LocalActor != null )
			listActor.Add( DnActor.s_LocalActor );
		foreach( PartyTask.PartyMemberInfo info in Task<PartyTask>.Instance.GetTotalPartyMemberInfoList() )
		{
			if( info.mActor != null && !listActor.Contains( info.mActor ) )
				listActor.Add( info.mActor );
		}

		foreach( DnActor actor in listActor )
		{
			if( actor.gameObject.activeInHierarchy )
				actor.CmdStop( DnActor.DEFAULT_ACTION, 0, 2f, 0f, true );
		}
	}

	/// <summary>
	/// Asks the server to make the dungeon of the stage chosen for the party that PartyTask holds;
	/// the player enters it once it is made.
	/// </summary>
	public void RequestMakeDungeonWebServer()
	{
		DnReqSystemMakeDungeon kRequest = new DnReqSystemMakeDungeon();
		kRequest.m_nDungeonTableID = DungeonTableID;
		kRequest.m_nPartyMasterUnique = Singleton<PmNetworkManager>.Instance.AccountUnique;
		kRequest.m_kInfo = Task<PartyTask>.Instance.GetSimplePartyInfos();
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.MAKE_DUNGEON, kRequest );
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.MAKE_DUNGEON )]
	void OnResMakeDungeon( DnResSystemMakeDungeon kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		DungeonUnique = kResponse.m_nDungeonUnique;
		RandomSeed = kResponse.m_nRandomSeed;

		// The friends of the party are met for a fee, which the entry pays.
		long nMyAccount = Singleton<PmNetworkManager>.Instance.AccountUnique;
		DnReqSystemEnterDungeon kRequest = new DnReqSystemEnterDungeon();
		kRequest.m_nDungeonTableID = DungeonTableID;
		kRequest.m_nDungeonUnique = DungeonUnique;
		kRequest.m_nCharacterUnique = DnActor.s_LocalActor != null ? DnActor.s_LocalActor.UniqueID : Task<PlayerTask>.Instance.CurrentCharacterUnique;
		kRequest.m_bUseKey = Task<PlayerTask>.Instance.Inventory.UsedDefaultKey;
		int nFriendCount = 0;
		foreach( PartyTask.PartyMemberInfo info in Task<PartyTask>.Instance.GetPartyMemberInfoList() )
		{
			if( info.mAccountUnique == nMyAccount )
				continue;
			if( nFriendCount == 0 )
				kRequest.m_nFriedAccountUniqueID = info.mAccountUnique;
			++nFriendCount;
		}
		kRequest.m_nFriedCost = GameModifire.COST_EMPLOY_PARTY * nFriendCount;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.ENTER_DUNGEON, kRequest );
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.ENTER_DUNGEON )]
	void OnResEnterDungeon( DnResSystemEnterDungeon kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		m_bWaitResult = true;
		RE_ENTER_DUNGEON = kResponse.m_bReEnter;
		DungeonStartTime = kResponse.m_nDungeonStartTime;
		DungeonEndTime = DungeonStartTime;
		DungeonTakeEXP = 0;
		m_dicMonsterKill.Clear();
		m_nPrevClearRank = 0;
		DungeonClearInfo info = GetDungeonClearInfo( DungeonTableID );
		if( info != null )
			m_nPrevClearRank = info.m_nClearRank;

		Task<TimeCountTask>.Instance.SetTimeCount( eTIME_COUNT.KEY, kResponse.m_nDefaultKey, kResponse.m_nKeyUpdateSeconds );
		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		Task<VipSystemTask>.Instance.VIP_PartyCostCount = kResponse.m_nPartyCostExemptionCnt;
		Task<ItemTask>.Instance.ResetPlayerDungeonItemInfo();

		// The result screen gives the player's actor back as it was at the entry.
		DnActor.s_LocalActorBackup = DnActor.s_LocalActor;

		// The village's flow takes the player into the dungeon.
		if( Task<VillageTask>.Instance != null && Task<VillageTask>.Instance.currentFSM != null )
			Task<VillageTask>.Instance.currentFSM.SendEvent( "DUNGEON" );
	}

	/// <summary>
	/// Sends the result of the current run: CLEAR, GIVE_UP, or NONE for the dungeon to say whether
	/// it is cleared. At login (bLogin) the records are asked for, and a run that was left
	/// unfinished is settled; with no run waiting there is no result to send.
	/// </summary>
	public void RequestDungeonResult( bool bLogin, eDUNGEON_RESULT eResult )
	{
		if( bLogin )
			Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.DUNGEON_CLEAR_INFO );

		if( !m_bWaitResult )
			return;
		m_bWaitResult = false;

		// NONE, from the dungeon's flow, leaves it to the dungeon whether it is cleared.
		bool bClear = eResult == eDUNGEON_RESULT.CLEAR || ( eResult == eDUNGEON_RESULT.NONE && Singleton<DnRandomDungeon>.Instance.IsDungeonClear );
		DungeonEndTime = Singleton<PmNetworkManager>.Instance.NowDiffSeconds();
		if( bClear )
			Singleton<DnRandomDungeon>.Instance.IsDungeonClear = true;

		m_nSendClearRank = 0;
		if( bClear && Task<MissionTask>.Instance != null )
			m_nSendClearRank = Task<MissionTask>.Instance.EndMission( DungeonEndTime - DungeonStartTime );

		List<long> listRelay = new List<long>();
		long nMyAccount = Singleton<PmNetworkManager>.Instance.AccountUnique;
		foreach( PartyTask.PartyMemberInfo info in Task<PartyTask>.Instance.GetTotalPartyMemberInfoList() )
		{
			if( info.mAccountUnique == nMyAccount && !Task<PartyTask>.Instance.IsPartyMember( info.mAccountUnique, info.mCharacterUnique, true ) )
				listRelay.Add( info.mCharacterUnique );
		}

		DnReqSystemDungeonResult kRequest = new DnReqSystemDungeonResult();
		kRequest.m_nCharacterUnique = Task<PlayerTask>.Instance.CurrentCharacterUnique;
		kRequest.m_nDungeonUnique = DungeonUnique;
		kRequest.m_nTakeGold = Task<ItemTask>.Instance.mPlayerDungeonItemInfo.mTotalDropGoldItem;
		kRequest.m_nTakeEXP = DungeonTakeEXP;
		kRequest.m_nDungeonResult = (byte)( bClear ? 0 : 1 );
		kRequest.m_nClearGrade = m_nSendClearRank;
		kRequest.m_bLoadPacket = false;
		kRequest.m_bAllOpenMiniMap = bClear;
		kRequest.m_nRelayCharacterUnique = listRelay.ToArray();
		List<MonsterKillInfoID> listKill = new List<MonsterKillInfoID>();
		foreach( KeyValuePair<int, short> kill in m_dicMonsterKill )
			listKill.Add( new MonsterKillInfoID( kill.Key, kill.Value ) );
		kRequest.m_kMonsterKillID = listKill.ToArray();
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.DUNGEON_RESULT, kRequest );
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_RESULT )]
	void OnResDungeonResult( DnResSystemDungeonResult kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGameGold );
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, kResponse.m_nResultKey );
		if( kResponse.m_nChangeMaxKeyCount > 0 )
			Task<TimeCountTask>.Instance.SetMaxCount( eTIME_COUNT.KEY, kResponse.m_nChangeMaxKeyCount );
		if( kResponse.m_nChangeMaxPVPCount > 0 )
			Task<TimeCountTask>.Instance.SetMaxCount( eTIME_COUNT.PVP, kResponse.m_nChangeMaxPVPCount );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.RAID, (short)kResponse.m_nResultRaidDungeonEnterRemnantCnt );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.NEST, (short)kResponse.m_nResultNestDungeonEnterRemnantCnt );

		// A clear ranks the stage with the missions done; a rank is never lowered.
		m_nPrevTotalClearRank = GetTotalClearRankCount();
		if( kResponse.m_nDungeonResult == 0 && DungeonTableID != 0 )
		{
			DungeonClearInfo info = GetDungeonClearInfo( DungeonTableID );
			if( info == null )
			{
				info = new DungeonClearInfo();
				info.m_nDungeonTableID = DungeonTableID;
				m_dicClearInfo.Add( DungeonTableID, info );
			}
			// The reply's totals leave out the stars: the ranks reached now bring theirs, as on the server.
			foreach( ITableHeader row in Singleton<DnTableMng>.Instance.Value2ItemList<int>( "dungeonclearrankresult", "_DungeonStorey", DungeonTableID, false, false ) ?? new List<ITableHeader>() )
			{
				THdungeonclearrankresult kRank = (THdungeonclearrankresult)row;
				if( kRank._RankCount > info.m_nClearRank && kRank._RankCount <= Mathf.Max( m_nSendClearRank, 1 ) )
					kInventory.SetStar( (short)( kInventory.Star + kRank._ResultStar ) );
			}
			if( m_nSendClearRank > info.m_nClearRank )
				info.m_nClearRank = m_nSendClearRank;
			// A clear counts at least one star, whatever the missions.
			if( info.m_nClearRank == 0 )
				info.m_nClearRank = 1;
			info.m_nEliteDungeonClearCnt = kResponse.m_nEliteDungeonClearCnt;
		}

		foreach( DnItemNet kItem in kResponse.m_kStarRewards )
		{
			if( kItem != null )
				kInventory.SetItem( kItem );
		}

		// The reward boxes; the server gives the one the player gets (its index counts from 1).
		m_arrClearRewardItem = kResponse.m_kClearRewardItems ?? new DnItemNet[0];
		int nSelect = kResponse.m_nSelectRewardIndex - 1;
		if( nSelect >= 0 && nSelect < m_arrClearRewardItem.Length && m_arrClearRewardItem[nSelect] != null )
			kInventory.SetItem( m_arrClearRewardItem[nSelect] );
		ClearResultBoxUI kBoxUI = GetClearResultBoxUI();
		if( kBoxUI != null )
			kBoxUI.SetDropItemList( m_arrClearRewardItem, nSelect );

		// A higher team level opens its own screen first, which hands on to the result when it
		// closes; otherwise the result opens at once.
		short nPrevTeamLevel = Task<PlayerTask>.Instance.TeamLevel;
		int nGainTeamExp = kResponse.m_nTeamExp - Task<PlayerTask>.Instance.TeamExp;
		short nTeamLevel = DnTeamLevelSystem.CheckTeamLevelUpgrade( true, kResponse );
		if( nTeamLevel <= nPrevTeamLevel )
			DungeonResult_Clear( kResponse, nGainTeamExp );
	}

	/// <summary>
	/// The run's result reaches the player: the team's level and experience are the server's, and
	/// the result screen opens.
	/// </summary>
	public void DungeonResult_Clear( DnResSystemDungeonResult kResponse, int nTeamExp )
	{
		if( kResponse == null )
			return;

		// The screen compares the team level before the run with the new one, so the level is
		// taken after it opens.
		DungeonClearResultUI kUI = DungeonClearResultUI.Instance;
		if( kUI != null )
			kUI.Init( DungeonTableID, kResponse, m_nPrevClearRank, nTeamExp );

		if( kResponse.m_nTeamLevel > 0 )
			Task<PlayerTask>.Instance.TeamLevel = kResponse.m_nTeamLevel;
		Task<PlayerTask>.Instance.TeamExp = kResponse.m_nTeamExp;
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_RESULT_ITEM )]
	void OnResDungeonResultItem( DnResSystemDungeonResultItem kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		Task<PlayerTask>.Instance.Inventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );

		int nSelect = kResponse.m_nSelectRewardIndex - 1;
		if( nSelect >= 0 && nSelect < m_arrClearRewardItem.Length && m_arrClearRewardItem[nSelect] != null )
			Task<PlayerTask>.Instance.Inventory.SetItem( m_arrClearRewardItem[nSelect] );

		ClearResultBoxUI kBoxUI = GetClearResultBoxUI();
		if( kBoxUI != null )
			kBoxUI.OneMore( nSelect );
	}

	// The reward box screen, loaded (hidden) when it is not yet.
	static ClearResultBoxUI GetClearResultBoxUI()
	{
		UIManager kManager = MonoSingleton<UIManager>.instance;
		if( !kManager.Load( UIList.ClearResultBoxUI.ToString() ) )
			return null;
		return kManager.GetUIComponent<ClearResultBoxUI>( UIList.ClearResultBoxUI );
	}

	#endregion

	#region Records from the server

	[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_CLEAR_INFO )]
	void OnResDungeonClearInfo( DnResSystemDungeonClearInfo kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		m_dicClearInfo.Clear();
		foreach( DungeonClearInfo info in kResponse.m_kInfos )
		{
			if( info != null )
				m_dicClearInfo[info.m_nDungeonTableID] = new DungeonClearInfo( info );
		}

		m_dicThemeReward.Clear();
		foreach( DungeonThemeRewardInfo info in kResponse.m_kRewardInfos )
		{
			if( info != null )
				m_dicThemeReward[info.m_nThemeID] = info;
		}
	}

	/// <summary>
	/// Asks for reward nRewardIndex (1 to 3) of the theme, which its stars have earned.
	/// </summary>
	public void OnReq_DungeonThemeItem( int nThemeID, byte nRewardIndex )
	{
		DnReqSystemDungeonThemeItem kRequest = new DnReqSystemDungeonThemeItem();
		kRequest.m_nThemeID = nThemeID;
		kRequest.m_nRewardIndex = nRewardIndex;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.DUNGEON_THEME_ITEM, kRequest );
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_THEME_ITEM )]
	void OnResDungeonThemeItem( DnResSystemDungeonThemeItem kResponse )
	{
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
		{
			DungeonThemeRewardInfo info;
			if( !m_dicThemeReward.TryGetValue( kResponse.m_nThemeID, out info ) )
			{
				info = new DungeonThemeRewardInfo();
				info.m_nThemeID = (short)kResponse.m_nThemeID;
				m_dicThemeReward.Add( kResponse.m_nThemeID, info );
			}
			if( kResponse.m_nRewardIndex >= 1 && kResponse.m_nRewardIndex <= info.m_bReward.Length )
				info.m_bReward[kResponse.m_nRewardIndex - 1] = true;

			// The reward goes to the post box; the world map shows the box taken.
			if( EnterDungeonWorldUINew._IS_INSTANCED && EnterDungeonWorldUINew.Instance.gameObject.activeSelf )
				EnterDungeonWorldUINew.Instance.RefrashThemeGroupStarReward();
		}
		else
			ShowError( kResponse.m_nResult );

		EtMessenger<DnResSystemDungeonThemeItem>.Broadcast( "DUNGEON_THEME_ITEM", kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	/// <summary>
	/// Tells the server the stage stars the player has (nStarCount; 0 asks for its count).
	/// </summary>
	public void OnReqCharCheckStarCount( short nStarCount )
	{
		DnReqCharCheckStarCount kRequest = new DnReqCharCheckStarCount();
		kRequest.m_nCurrentStarCnt = nStarCount;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.CHECK_STAR_COUNT, kRequest );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.CHECK_STAR_COUNT )]
	void OnResCharCheckStarCount( DnResCharCheckStarCount kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		if( kResponse.m_nStarCnt != GetTotalClearRankCount() )
			Debug.LogWarning( string.Format( "[CHECK_STAR_COUNT] server {0} / client {1}", kResponse.m_nStarCnt, GetTotalClearRankCount() ) );

		// The party screen asks as it opens: the stars it counts open its places.
		if( EnterDungeonPartyUI._IS_INSTANCED && EnterDungeonPartyUI.Instance.m_bOpen )
			EnterDungeonPartyUI.Instance.SetPartyCount();
	}

	/// <summary>
	/// Clears the stage nCount times at once, without a run (the stage info's simulation button):
	/// the server takes the keys and a clear of the day, and gives each clear's rewards.
	/// </summary>
	public void RequestDungeonImmediateClear( int nDungeonTableID, short nCount )
	{
		DnReqSystemDungeonImmediateClear kRequest = new DnReqSystemDungeonImmediateClear();
		kRequest.m_nDungeonTableID = nDungeonTableID;
		kRequest.m_nDungeonClearCnt = nCount;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.DUNGEON_IMMEDIATE_CLEAR, kRequest );
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_IMMEDIATE_CLEAR )]
	void OnResDungeonImmediateClear( DnResSystemDungeonImmediateClear kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			ShowError( kResponse.m_nResult );
			return;
		}

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );
		kInventory.SetStar( kResponse.m_nResultStar );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, kResponse.m_nResultKeyCnt );
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.CLEAR_INSTANCE, (short)kResponse.m_nResultDungeonClearCnt );
		DungeonClearInfo info = GetDungeonClearInfo( DungeonTableID );
		if( info != null )
			info.m_nEliteDungeonClearCnt = kResponse.m_nEliteDungeonClearCnt;

		// One row a clear, with what it brought into the bag.
		SweepPopupUI kSweepUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.SweepPopupUI ) as SweepPopupUI;
		foreach( DnDungeonImmediateClearNet kClear in kResponse.m_kDungeonImmediateClearNet )
		{
			List<DnItem> listItem = new List<DnItem>();
			foreach( DnItemNet kNet in kClear.m_kResultItems )
			{
				if( kInventory.SetItem( kNet ) )
					listItem.Add( kInventory.GetFindItemUniqueID( kNet.SerialID ) );
			}
			if( kSweepUI != null )
				kSweepUI.AddListItem( kClear.m_nTeamExp, kClear.m_nAddGold, kClear.m_nBonusVipGold + kClear.m_nBonusBuffGold, listItem );
		}
		if( kSweepUI != null )
			kSweepUI.DisplayItemList();

		// The bonus went to the post box.
		if( kResponse.m_kBonusItems.Length > 0 && DungeonImmediateClearUI.Instance != null )
		{
			List<DnItem> listBonus = new List<DnItem>();
			foreach( DnItemNet kNet in kResponse.m_kBonusItems )
				listBonus.Add( DnItem.Create( kNet ) );
			DungeonImmediateClearUI.Instance.Open( listBonus );
		}

		// A higher team level opens its own screen, which compares it with the level before.
		Task<PlayerTask>.Instance.TeamExp = kResponse.m_nResultTeamExp;
		if( kResponse.m_nResultTeamLevel > Task<PlayerTask>.Instance.TeamLevel )
		{
			DnTeamLevelSystem.CheckTeamLevelUpgrade( false, kResponse );
			Task<PlayerTask>.Instance.TeamLevel = kResponse.m_nResultTeamLevel;
		}
	}

	#endregion

	static void ShowError( int nResult )
	{
		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", nResult ) );
	}
}
