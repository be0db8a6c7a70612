/*
 * Declares classes that hold only public fields, mostly in Req/Res pairs grouped by name prefix,
 * covering character creation, PvP logs and matches, altar runs, colour, avatar and deletion
 * changes, and hero unsealing. Apart from field initializers, the only behaviour is one pair of
 * constructors on DnReqLeaderCharInfo. On a fresh instance, every array field is non-null and page
 * fields start at 1, and nickname fields are 20-element char arrays allocated in advance. Several
 * response classes repeat key fields of their request, such as m_nCharacterUnique, m_nAvatarID or
 * m_bShowAvatar.
 */
using System.Timers;
using UnityEngine;
using LitJson;

public class DnResCharSecondCreateChar
{
    public int m_nResult;
    public byte m_nPhase;
    public long m_nCharacterUnique;
    public int m_nResultCash;
}


public class DnReqCharPvpLog
{
	/// <summary>
	/// Starts at 1 rather than the int default 0 when the caller does not set it.
	/// </summary>
	public int			m_nRequestPage = 1;
}

public class DnResCharPvpLog
{
	/// <summary>
	/// Declared inside DnResCharPvpLog, so code outside it names this type DnResCharPvpLog.PvpLog.
	/// </summary>
	public class PvpLog {
		public long		m_nAccountUnique;
		public long		m_nCharacterUnique;
		public int		m_nPvpTime;
		/// <summary>
		/// Allocated per entry at 20 chars; assigning a different array to the field replaces it,
		/// so the length of 20 is not enforced.
		/// </summary>
		public char[]	m_szNickName = new char[20];
		public bool		m_bADMode;
		public byte		m_nPvpResult;
		public int		m_nRewardEXP;
		public int		m_nRewardPoint;
	};

    public int			m_nResult;
	public int			m_nMaxPage;
	/// <summary>
	/// Repeats the request's page field with the same default of 1, next to m_nMaxPage.
	/// </summary>
	public int			m_nRequestPage = 1;
	/// <summary>
	/// Empty rather than null on a fresh instance, so looping over a reply with no entries needs no
	/// null check.
	/// </summary>
	public PvpLog[]		m_kLogs = new PvpLog[0];
}


public class DnReqCharPVPAddChar
{
    public byte m_nIndex;
    public long m_nCharacterUnique;
}


public class DnResCharPVPAddChar
{
    public int m_nResult;
    public byte m_nIndex;
    public long m_nCharacterUnique;
}

public class DnResCharPvpAutoMatch
{
	public int			m_nResult;			// 결과
	public int			m_nPvpStartTime;	// PvP 시작 시간
	public long			m_nAccountUnique;	// 계정 정보
	public long			m_nCharacterUnique;	// 캐릭터 정보
	/// <summary>
	/// Each instance gets its own 20-char buffer, which stays filled with '\0' until written.
	/// </summary>
	public char[]		m_szNickName = new char[20];	// 닉네임
	public byte			m_nClass;	// 직업
	public int			m_nPoint;
	public long			m_nCurrentRanking;
	public short		m_nWinCount;
	public short		m_nLoseCount;
	public short		m_nDrawCount;
	public short		m_nPVPCount;
	public int			m_nPVPUpdateSeconds;
};

public class DnResCharPvpTagMatch
{
	public int			m_nResult;			// 결과
	public int			m_nPvpStartTime;	// PvP 시작 시간
	public long			m_nAccountUnique;	// 계정 정보
	public byte			m_nClass;	// 직업
	public byte			m_nLevel;	// 레벨
	public char[]		m_szNickName = new char[20];	// 닉네임
	public int			m_nPoint;
	public long			m_nCurrentRanking;
	public short		m_nWinCount;
	public short		m_nLoseCount;
	public short		m_nDrawCount;
	public short		m_nContinueCount;
	public short		m_nPVPCount;
	public int			m_nPVPUpdateSeconds;
	/// <summary>
	/// Always three elements on a fresh instance, each 0 until filled.
	/// </summary>
	public long[]		m_nTagMatchCharacters = new long[3];
};

public class DnReqCharPvpResult
{
	public byte		m_nPvpResult;
	public bool		m_bPvPMode;
}

public class DnResCharPvpResult
{
	public int			m_nResult;
	public int			m_nAddRankingPoint;
	public long			m_nRewardGold;
	public long			m_nResultGold;
	public bool			m_bPvPMode;				// 일반/AD 판단용
	public short		m_nContinueCount;
	public short		m_nWinCnt;
	public short		m_nLoseCnt;
	public short		m_nDrawCnt;
	public int			m_nTotalPoint;
	public short		m_nCurrentTicketCnt;
};

public class DnReqCharAltarSelectChar
{
	public long			m_nAccountUnique;
	public long			m_nCharacterUnique;
};

public class DnResCharAltarSelectChar
{
	public int			m_nResult;
	public long			m_nAccountUnique;
	public long			m_nCharacterUnique;
	public byte			m_nClass;
	public byte			m_nLevel;
};

public class DnReqCharAltarAutoMatch
{
	public short		m_nFindCount;
};

public class DnResCharAltarAutoMatch
{
	public int			m_nResult;
	public byte			m_nPhase;
	public long			m_nUseGold;
	public long			m_nResultGold;
	public int			m_nResultChargeCash;
	public int			m_nResultGameCash;	
	public short		m_nFindCount;
	/// <summary>
	/// Starts as an empty array, not null, so Length is 0 until entries are assigned.
	/// </summary>
	public AltarInfo[]	m_arAltarInfo = new AltarInfo[0];
}

public class DnReqCharAltarResult
{
	public byte			m_nAltarResult;
	public long			m_nAccountUnique;
	public byte			m_nCurrentStage;
};

public class DnResCharAltarResult
{
	public int			m_nResult;
	public byte			m_nCurrentStage;
	public byte			m_nSelectIndex;
	public long			m_nResultWealth;
	public long			m_nResultGold;
	public int			m_nResultChargeCash;
	public int			m_nResultGameCash;	
	public int			m_nResultStar;
	public int			m_nResultKey;
	/// <summary>
	/// Empty by default, so a reply that carries no items still has a non-null array.
	/// </summary>
	public DnItemNet[]	m_kItems = new DnItemNet[0];
};

public class DnReqCharChangeColor
{
	public long		m_nCharacterUnique;
	public long		m_nItemSerialID;
};

public class DnResCharChangeColor
{
	public int			m_nResult;
	public long			m_nUseItemSerialID;
	public byte			m_nUseItemRemainCount;
	public long			m_nOrderAccountUnique;
	public long			m_nCharacterUnique;	
	public byte			m_nColorPart;
	public uint			m_nChangeColor;
};

public class DnReqCharDelete
{
	public long		m_nCharacterUnique;
};

public class DnResCharDelete
{
	public int			m_nResult;
	public long			m_nCharacterUnique;
};

public class DnReqCharChangeShowAvatar 
{
	public long		m_nCharacterUnique;
	public bool		m_bShowAvatar;
};

public class DnResCharChangeShowAvatar
{
	public int			m_nResult;
	public long			m_nCharacterUnique;
	public bool			m_bShowAvatar;
};

public class DnResCharAltarInfo
{
	public int			m_nResult;
	public byte			m_nCurrentStage;
	public short		m_nCharacterFindCount;
};

public class DnReqCharAltarEnter
{
	public short		m_nCurrentTicketCount;
	public byte			m_nSelectCharacterCount;
};

public class DnResCharAltarEnter
{
	public int			m_nResult;
	public long			m_nUseGold;
	public long			m_nResultGold;
	public short		m_nResultTicketCount;
	public int			m_nUpdateTicketTime;
}

public class DnResCharAltarResetStage
{
	public int			m_nResult;
}

public class DnReqCharCheckStarCount
{
	public short		m_nCurrentStarCnt;
}

public class DnResCharCheckStarCount
{
	public int			m_nResult;
	public short		m_nStarCnt;
}

public class DnReqLeaderCharInfo
{
	public long m_nAccountUnique;
	/// <summary>
	/// Declared explicitly because adding the one-argument constructor removes C#'s implicit
	/// parameterless one; without it, new DnReqLeaderCharInfo() would not compile.
	/// </summary>
	public DnReqLeaderCharInfo() { }

	public DnReqLeaderCharInfo(long nAccountUnique)
	{
		// Only stores the value; no other field exists to set.
		m_nAccountUnique = nAccountUnique;
	}
}

// 해금 영웅 리스트
public class DnReqUnSealAvatarList
{
	public long		m_nAccountUnique;
}

public class DnResUnSealAvatarList
{
	/// <summary>
	/// Starts empty, not null, so its Length is 0 until a list is assigned.
	/// </summary>
	public int[]		UnSealAvatar = new int[0];
	public int			m_nResult;
}

// 영웅 해금
public class DnReqUnSealAvatar
{
	public long		m_nAccountUnique;
	public int			m_nAvatarID;
}

public class DnResUnSealAvatar
{
	/// <summary>
	/// Empty by default, so callers can read Length without a null check.
	/// </summary>
	public int[]		m_HeroCollectionFocus = new int[0];
	public int			m_nResult;
}

// 꾸미기 코스튬 착용
public class DnReqEquipAvatar
{
	public long		m_nAccountUnique;
	public long		m_nCharacterUnique;
	/// <summary>
	/// Carries both the avatar ID being replaced and the new one, while DnResEquipAvatar returns
	/// only m_nAvatarID.
	/// </summary>
	public int			m_nBeforeAvatarID;
	public int			m_nAvatarID;
};

public class DnResEquipAvatar
{
	public int			m_nResult;
	public int			m_nAvatarID;
	public long		m_nCharacterUnique;
};
// 꾸미기 코스튬 탈착
public class DnReqDisarmamentAvatar
{
	public long		m_nAccountUnique;
	public long		m_nCharacterUnique;
	public int			m_nAvatarID;
};

public class DnResDisarmamentAvatar
{
	public int			m_nResult;
	public int			m_nAvatarID;
	public long		m_nCharacterUnique;
};

// 업그레이드 코스튬
public class DnReqUpgradeAvatar
{
	public long		m_nAccountUnique;
	public int			m_nAvatarID;
};

public class DnResUpgradeAvatar
{
	public int			m_nResult;
	public int			m_nAvatarID;
	public int			m_nAvatarLevel;
};

public class DnReqPvpTagMatchSyncPoint
{
	public long		m_nAccountUnique;
};

public class DnResPvpTagMatchSyncPoint
{
	public int			m_nResult;
	public int			m_nPoint;
	public int			m_nContinueCount;
};
