/*
 * Static helpers that read the teamlevel, dungeonset and teamunlock tables through DnTableMng.
 * They turn team experience into a level, look up per-level experience and reward keys, gate
 * dungeon, PvP and altar entry, and fetch unlock values per E_TYPE. CheckTeamLevelUpgrade ties
 * them together: it validates a server response against the level held by PlayerTask, then uses
 * GetRewardKey and GetValue on the new level to fill the level-up popup and push new limits into
 * PlayerTask, TimeCountTask and SocialTask. The shown checks turn a missing table or row into 0 or
 * false.
 */
using System.Collections.Generic;

public class DnTeamLevelSystem
{
	/// <summary>
	/// Values match the teamunlock _Type column; GetValue, GetlowboundValue and
	/// CanEnterPVPAndAlterDungeon cast them to int to select rows.
	/// </summary>
	public enum E_TYPE : int
	{
		E_NONE					= 0,
		E_PARTY_CNT				= 1,
		E_CHAR_SLOT_CNT			= 2,
		E_FRIEND_MAX_CNT		= 3,
		E_KEY_MAX_CNT			= 4,
		E_TICKET_MAX_CNT		= 5,
		E_PVP_TAG_MATCH_OPEN	= 6,
		E_ALTER_OPEN			= 7
	}

	/// <summary>
	/// Walks the teamlevel rows in list order and counts each row whose _Experience the given exp
	/// reaches, then caps the count at the last TableID seen. With rows 1..3 holding 100, 300 and
	/// 600: 350 gives 3 (it breaks at row 3), 50 gives 1, and 1000 counts to 4 and is capped to 3.
	/// A missing or empty table returns 0.
	/// </summary>
	static public int GetTeamLevel(int nTeamExp)
	{
		EtTable table = Singleton<DnTableMng>.Instance.GetTable("teamlevel");
		if(null == table)
			return 0;

		int teamLevel = 1;
		int maxLevel = 0;
		foreach( THteamlevel item in table.GetItemList() )
		{
			//총 존재하는 테이블 레코드 수 만큼 체크
			if( !table.IsExistItem(item.TableID) ) break;
			maxLevel = item.TableID;
			if( nTeamExp < item._Experience ) break;
			teamLevel++;
		}

		// The Min caps experience past the final row at the highest level instead of one above it.
		return  System.Math.Min(maxLevel, teamLevel);
	}

	/// <summary>
	/// Returns the _Experience of the row whose TableID equals the level; a non-positive level or a
	/// missing row gives 0.
	/// </summary>
	static public int GetTeamExp(int nTeamLevel)
	{
		if( nTeamLevel <= 0 )		return 0;

		THteamlevel item = Singleton<DnTableMng>.Instance.GetItem<THteamlevel>( nTeamLevel, false );
		if(item == null)	return 0;
		
		return item._Experience;
	}

	/// <summary>
	/// CheckTeamLevelUpgrade treats a 0 result as a level missing from the table, so a row whose
	/// _RewardKey is 0 also aborts a level-up there.
	/// </summary>
	static public int GetRewardKey(int nTeamLevel)
	{
		if( nTeamLevel <= 0 )		return 0;

		THteamlevel item = Singleton<DnTableMng>.Instance.GetItem<THteamlevel>( nTeamLevel, false );
		if(item == null)
		{
			UnityEngine.Debug.LogWarning("TeamLevel : " + nTeamLevel + " is invalid !!!!");
			return 0;
		}

		return item._RewardKey;
	}

	/// <summary>
	/// 팀레벨 업 체크
	/// </summary>
	/// <param name="nCurrentTeamExp">현재 팀경험치</param>
	/// <param name="nGainTeamExp">획득 할 팀경험치</param>
	static public bool IsTeamLevelUp(int nCurrentTeamExp, int nGainTeamExp)
	{
		// Each argument is converted to a level on its own and the two levels are compared; a 0
		// level on either side means no level-up.
		int currentTeamLevel = GetTeamLevel(nCurrentTeamExp);
		if(currentTeamLevel <= 0)
			return false;

		int gainTeamLevel = GetTeamLevel(nGainTeamExp);
		if(gainTeamLevel <= 0)
			return false;
		
		return currentTeamLevel < gainTeamLevel;
	}

	/// <summary>
	/// 팀 레벨에따른 던젼 입장 체크
	/// </summary>
	/// <param name="nDungeonSetID">던젼 셋트 아이디</param>
	/// <param name="nTeamLevel">현재 팀레벨</param>
	static public bool IsDungeonEnter(int nDungeonSetID, int nTeamLevel)
	{
		// Returns false when the dungeon set row is missing; otherwise entry needs a level at
		// least equal to the row's _TeamLevel.
		THdungeonset item = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( nDungeonSetID, false );
		if(item == null) return false;
		if(nTeamLevel < item._TeamLevel)
			return false;
		
		return true;
	}

	static public bool CanEnterPVPAndAlterDungeon(short nTeamLevel, E_TYPE eType)
	{
		// Only the PvP tag match and altar types are accepted; any other type logs an error and
		// returns false.
		if (E_TYPE.E_ALTER_OPEN != eType && E_TYPE.E_PVP_TAG_MATCH_OPEN != eType)
		{
			UnityEngine.Debug.LogError("CanEnterPVPAndAlterDungeon's invalid param !!!");
			return false;
		}
		
		List<ITableHeader> listHeader = Singleton<DnTableMng>.Instance.Value2ItemList<int>("teamunlock", "_Type",
		                                                                                 (int)eType, false, false);
		
		if (null == listHeader ||
		    0 == listHeader.Count)
		{
			UnityEngine.Debug.LogError("CanEnterPVPAndAlterDungeon's value not found !!!");
			return false;
		}

		THteamunlock item = null;
		// Only the first teamunlock row of this type is consulted, so its _TeamLevel is the single
		// entry threshold; a row of another class makes the cast null and the method returns
		// false.
		item = listHeader[0] as THteamunlock;
		if (null != item &&
		    item._TeamLevel <= nTeamLevel)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 팀레벨에 따른 값 얻기
	/// </summary>
	/// <param name="nTeamLevel">팀레벨</param>
	/// <param name="eType">타입</param>
	static public int GetValue(short nTeamLevel, E_TYPE eType)
	{
		// An undefined enum value returns 0 before any table query.
		if(!System.Enum.IsDefined(typeof(E_TYPE), eType))
		{
			return 0;
		}

		List<ITableHeader>	listHeader = Singleton<DnTableMng>.Instance.Value2ItemList<int>("teamunlock", "_Type",
		                                                                                 (int)eType, false, false);
		if(null == listHeader ||
		   0 == listHeader.Count)
		{
			return 0;
		}


		int nValue = 0;
		try
		{
			foreach(THteamunlock InItem in listHeader)
			{
				// Needs an exact level match. With a row at level 10 for E_KEY_MAX_CNT, level 10
				// returns its _UnlockValue while 9 or 11 return 0, which lets
				// CheckTeamLevelUpgrade apply each unlock only at the level that grants it.
				if(nTeamLevel == InItem._TeamLevel &&
				   (int)eType == InItem._Type)
				{
					return InItem._UnlockValue;
				}
			}
		}
		catch(System.Exception)
		{
			//서버가 내려가있을 경우 data is corrupted
		}
		// Reached when no row matches or the loop threw, giving 0.
		return nValue;
	}
	
	/// <summary>
	/// Returns the largest _UnlockValue among rows of this type whose _TeamLevel is at or below the
	/// given level. With rows (level 5, value 3) and (level 10, value 5), level 7 gives 3, level 12
	/// gives 5 and level 3 gives 0. Because nValue starts at 0, negative values are never returned.
	/// </summary>
	static public int GetlowboundValue(short nTeamLevel, E_TYPE eType)
	{
		if(!System.Enum.IsDefined(typeof(E_TYPE), eType))
		{
			return 0;
		}
		
		List<ITableHeader>	listHeader = Singleton<DnTableMng>.Instance.Value2ItemList<int>("teamunlock", "_Type",
		                                                                                 (int)eType, false, false);
		if(null == listHeader ||
		   0 == listHeader.Count)
		{
			return 0;
		}
		
		int nValue = 0;
		foreach(THteamunlock InItem in listHeader)
		{
			if(nTeamLevel >= InItem._TeamLevel &&
			   nValue < InItem._UnlockValue)
			{
				nValue = InItem._UnlockValue;
			}
		}

		return nValue;
	}

	/// <summary>
	/// 던젼 클리어 후 팀레벨 업 체크
	/// </summary>
	/// <param name="param">네트워크 메시지</param>
	static public short CheckTeamLevelUpgrade(bool isDungeonClear, object param)
	{
		// team_level becomes the server's new level once validation passes; gainTeamExp is filled
		// only for a dungeon clear and stays 0 for the other responses.
		short team_level = 0;
		int gainTeamExp = 0;
		if(isDungeonClear)
		{
			DnResSystemDungeonResult kResponse = param as DnResSystemDungeonResult;
			if(null != kResponse)
			{
				if(kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
				{
					UnityEngine.Debug.LogWarning("CheckTeamLevelUpgrade's DnResSystemDungeonResult's result is failed !!!");
					return Task<PlayerTask>.Instance.TeamLevel;
				}
				
				// A reported level that is not above the one PlayerTask holds is rejected, and
				// every early return hands back the unchanged current level.
				if( Task<PlayerTask>.Instance.TeamLevel >= kResponse.m_nTeamLevel )
				{
					UnityEngine.Debug.LogWarning("CheckTeamLevelUpgrade's team level is invalid !!!");
					return Task<PlayerTask>.Instance.TeamLevel;
				}

				team_level = kResponse.m_nTeamLevel;
				// Experience gained is the server total minus the total PlayerTask holds, so the
				// value is only correct while PlayerTask.TeamExp still has the pre-clear total.
				gainTeamExp = kResponse.m_nTeamExp - Task<PlayerTask>.Instance.TeamExp;
			}
			else
			{
				UnityEngine.Debug.LogError("CheckTeamLevelUpgrade's kResponse is null !!!!");
				return Task<PlayerTask>.Instance.TeamLevel;
			}
		}
		else
		{
			DnResSystemResultAchievementOne kResponse = param as DnResSystemResultAchievementOne;
			// Both casts are tried because the non-clear path accepts either an achievement result
			// or an immediate-clear result; the achievement type is checked first.
			DnResSystemDungeonImmediateClear kResponse2 = param as DnResSystemDungeonImmediateClear;
			if(null != kResponse)
			{
				if(kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
				{
					UnityEngine.Debug.LogWarning("CheckTeamLevelUpgrade's DnResSystemResultAchievementOne's result is failed !!!");
					return Task<PlayerTask>.Instance.TeamLevel;
				}
				
				if( Task<PlayerTask>.Instance.TeamLevel >= kResponse.m_nTeamLevel )
				{
					UnityEngine.Debug.LogWarning("CheckTeamLevelUpgrade's team level is invalid !!!");
					return Task<PlayerTask>.Instance.TeamLevel;
				}
				
				team_level = kResponse.m_nTeamLevel;
			}
			else if(null != kResponse2)
			{
				if(kResponse2.m_nResult != (int)DnProtocol.eResult.SUCCESS)
				{
					UnityEngine.Debug.LogWarning("CheckTeamLevelUpgrade's DnResSystemDungeonImmediateClear's result is failed !!!");
					return Task<PlayerTask>.Instance.TeamLevel;
				}
				
				if( Task<PlayerTask>.Instance.TeamLevel >= kResponse2.m_nResultTeamLevel )
				{
					UnityEngine.Debug.LogWarning("CheckTeamLevelUpgrade's team level is invalid !!!");
					return Task<PlayerTask>.Instance.TeamLevel;
				}
				
				team_level = kResponse2.m_nResultTeamLevel;
			}
			else
			{
				UnityEngine.Debug.LogError("CheckTeamLevelUpgrade's kResponse is null !!!!");
				return Task<PlayerTask>.Instance.TeamLevel;
			}
		}

		#region 팀레벨업~~
		UnityEngine.Debug.Log("-------------------------------------------------------------------------------------------------------");
		
		// A 0 reward key is taken as a level missing from the teamlevel table, and the level-up is
		// abandoned before any UI opens.
		if( DnTeamLevelSystem.GetRewardKey(team_level) == 0 )
		{
			UnityEngine.Debug.LogError("템레벨 테이블에서 찾을 수 없는 경우 그냥 리턴 : "+ team_level );
			return Task<PlayerTask>.Instance.TeamLevel;
		}
		
		TeamLvUpPopUI popUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.TeamLvUpPopUI) as TeamLvUpPopUI;
		{
			popUI.SetTeamLevel(team_level, gainTeamExp);
			if( isDungeonClear )
			{
				// For a dungeon clear, the same response is cast again and handed to the popup
				// after the level is set.
				DnResSystemDungeonResult kResponse = param as DnResSystemDungeonResult;
				if(null != kResponse) popUI.SetDungeonInfo(kResponse);
			}
			
			popUI.AddReward(TeamLvUpObject.eTeamLevelUpType.LevelUp);
			
			if (DnMainFrame.sceneType == DnMainFrame.SceneType.village)
			{
				HUD_LobbyUI_Left.Instance.SetTeamLevel(team_level);
			}
		}
		
		popUI.AddReward(TeamLvUpObject.eTeamLevelUpType.RewardKey);
		
		if (DnMainFrame.sceneType == DnMainFrame.SceneType.village)
		{
			// The reward key is added to the key counter only in the village scene, though the
			// popup lists it in every scene.
			Task<TimeCountTask>.Instance.AddCurrentCount(eTIME_COUNT.KEY, (short)DnTeamLevelSystem.GetRewardKey(team_level));
		}
		
		// Each unlock below uses GetValue, which matches the new level exactly; a 0 means this
		// level grants nothing of that type, and that step is skipped.
		int value = DnTeamLevelSystem.GetValue(team_level, DnTeamLevelSystem.E_TYPE.E_KEY_MAX_CNT);
		if(value != 0)
		{
			Task<TimeCountTask>.Instance.SetMaxCount(eTIME_COUNT.KEY, (short)value);
			popUI.AddReward(TeamLvUpObject.eTeamLevelUpType.MaxKey);
			UnityEngine.Debug.Log("최대 열쇠 갯수 증가 : "+ value);
		}
		
		value = DnTeamLevelSystem.GetValue(team_level, DnTeamLevelSystem.E_TYPE.E_TICKET_MAX_CNT);
		if(value != 0)
		{
			short maxticket = Task<TimeCountTask>.Instance.GetMaxCount(eTIME_COUNT.PVP);
			Task<TimeCountTask>.Instance.SetMaxCount(eTIME_COUNT.PVP, (short)value);

			popUI.AddReward(TeamLvUpObject.eTeamLevelUpType.MaxTicket);
			UnityEngine.Debug.Log("최대 티켓 갯수 증가 : "+ value);
		}
		
		value = DnTeamLevelSystem.GetValue(team_level, DnTeamLevelSystem.E_TYPE.E_PVP_TAG_MATCH_OPEN);
		if(value != 0)
		{
			// PvP and altar values act as flags here: any nonzero value opens the mode.
			Task<PlayerTask>.Instance.IsOpenPVP = true;
			popUI.AddReward(TeamLvUpObject.eTeamLevelUpType.OpenPVP);
			UnityEngine.Debug.Log("결투장 오픈");
		}
		
		value = DnTeamLevelSystem.GetValue(team_level, DnTeamLevelSystem.E_TYPE.E_ALTER_OPEN);
		if(value != 0)
		{
			Task<PlayerTask>.Instance.IsOpenAlterDungeon = true;
			popUI.AddReward(TeamLvUpObject.eTeamLevelUpType.OpenAlter);
			UnityEngine.Debug.Log("용의 제단 오픈");
		}
		
		value = DnTeamLevelSystem.GetValue(team_level, DnTeamLevelSystem.E_TYPE.E_PARTY_CNT);
		if(value != 0)
		{
			Task<PlayerTask>.Instance.MaxPartyCount = value;
			popUI.AddReward(TeamLvUpObject.eTeamLevelUpType.MaxPartyCnt);
			UnityEngine.Debug.Log("파티 슬롯 증가 : "+ value);
		}
		
		value = DnTeamLevelSystem.GetValue(team_level, DnTeamLevelSystem.E_TYPE.E_CHAR_SLOT_CNT);
		if(value != 0)
		{
			Task<PlayerTask>.Instance.CanMakeCharacterCount = value;
			popUI.AddReward(TeamLvUpObject.eTeamLevelUpType.MaxCharCnt);
			UnityEngine.Debug.Log("캐릭터 보유수 증가 : "+ value);
		}
		
		value = DnTeamLevelSystem.GetValue(team_level, DnTeamLevelSystem.E_TYPE.E_FRIEND_MAX_CNT);
		if(value != 0)
		{
			Task<SocialTask>.Instance.MAX_FRIEND_COUNT = value;
			popUI.AddReward(TeamLvUpObject.eTeamLevelUpType.MaxFriendCnt);
			UnityEngine.Debug.Log("친구 최대수 증가 : "+ value);
		}
		
		UnityEngine.Debug.Log("-------------------------------------------------------------------------------------------------------");
		
		#endregion 팀레벨업~~

		// Listeners registered under this message name are notified only after all limits above
		// are updated.
		if(EtMessenger.Contains("CHAGED_TEAMLEVEL"))
		{
			EtMessenger.Broadcast("CHAGED_TEAMLEVEL");
		}
		
		// Returns the new level; PlayerTask.TeamLevel itself is not changed in this method.
		return team_level;
	}
}
