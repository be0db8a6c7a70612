/*
 * Plain data classes for request (DnReq) and response (DnRes) messages covering social gifting,
 * dungeons, mail, store purchases, achievements, timed counters and village workers, plus the
 * shared records those messages carry. Most classes are only public fields. Their array fields
 * start as empty arrays and their text buffers as preallocated char arrays, so a freshly built
 * message has no null collections except m_nFenvirioPurchase. The few methods are field-by-field
 * copies (Set), kill-count comparisons (IsValid), TimeCount's frame-driven interval countdown, and
 * constructors that turn strings into char arrays through NetworkUtility.
 */
using System;
using System.Net.Sockets;


public class DnResSocialGoldTreeInfo
{
    public int m_nResult;
    public byte m_nVillageLevel;
    /// <summary>
    /// Starts as an empty array, so a response whose helper list was never filled reads as zero
    /// entries instead of null.
    /// </summary>
    public long[] m_nHelper = new long[0];	// 도움을 받은 정보들
}

public class DnReqSocialGoldTreeHelp
{
	/// <summary>
	/// Both request fields default to 0 until the caller sets them.
	/// </summary>
	public long								m_nVillageAccountUnique = 0;
	public byte								m_nCurrentVillageLevel = 0;
}

public class DnResSocialGoldTreeHelp
{
    public int m_nResult;
    public long m_nSenderAccountUnique; // 메일 보낸 사람
    public long m_nResultGold;
    public int m_nResultCash;
}

public class DnResSocialGoldTreeTake
{
    public int m_nResult;
    public long m_nResultGold;
    public long m_nSenderAccountUnique; // 메일 보낸 사람
}

public class DnReqSocialResetPartyPlayDate
{
	public long								m_nFriendAccountID = 0;
}

public class DnResSocialResetPartyPlayDate
{
	public int								m_nResult;
	public int								m_nPartyPlayExpireDate;
}

public class DnReqSocialFriendRequestRemove
{
	public long								m_nFriendAccountID = 0;
}

public class DnResSocialFriendRequestRemove
{
	public int								m_nResult;
	public long								m_nFriendAccountID = 0;
}
public class DnReqNotifyMsg
{
    /// <summary>
    /// A fixed 40-character buffer; any slots a shorter message leaves unused keep the default '\0'
    /// char.
    /// </summary>
    public char[] m_szMsg = new char[40];
}

// 강제 종료
public class DnReqForceClose
{
	public bool								m_bIsForceClose = false;
	/// <summary>
	/// Defaults to an empty list of account IDs, so a force-close request built without targets
	/// carries zero entries.
	/// </summary>
	public long[]							m_nAccountUniqueIDs = new long[0];
}

/// <summary>
/// Marked with System.Serializable so serializers that honor that attribute can persist it, unlike
/// most message classes here.
/// </summary>
[System.Serializable]
public class DungeonClearInfo
{
    public int m_nDungeonTableID;
    public byte m_nClearRank;
    public bool m_bRewardSpecial;
	public short m_nEliteDungeonClearCnt;

    public DungeonClearInfo() { }

    /// <summary>
    /// Copy constructor; it delegates to Set, so a null kInfo throws NullReferenceException on the
    /// first field read.
    /// </summary>
    public DungeonClearInfo(DungeonClearInfo kInfo)
    {
        Set(kInfo);
    }

    /// <summary>
    /// Copies all four fields one by one; a field added to the class must also be added here, or
    /// copies will silently keep its default.
    /// </summary>
    public void Set(DungeonClearInfo kInfo)
    {
        m_nDungeonTableID = kInfo.m_nDungeonTableID;
        m_nClearRank = kInfo.m_nClearRank;
        m_bRewardSpecial = kInfo.m_bRewardSpecial;
		m_nEliteDungeonClearCnt = kInfo.m_nEliteDungeonClearCnt;
	}
}

public class DungeonThemeRewardInfo
{
    public short m_nThemeID;
    /// <summary>
    /// Always three flags per theme, indexed 0 to 2; m_nRewardIndex in DnReqSystemDungeonThemeItem
    /// is a byte sent alongside a theme ID.
    /// </summary>
    public bool[] m_bReward = new bool[3];
}

public class DnResSystemDungeonClearInfo
{
    public int m_nResult;
    public DungeonClearInfo[] m_kInfos = new DungeonClearInfo[0];
    public DungeonThemeRewardInfo[] m_kRewardInfos = new DungeonThemeRewardInfo[0];
}

public class DnReqSystemMakeDungeon
{
    /// <summary>
    /// One entry per member of the dungeon being made; m_bIsParty defaults to true, so an entry not
    /// explicitly cleared counts as a party member.
    /// </summary>
    public class SimplPartyInfo
    {
        public long m_nAccountUnique;
        public long m_nCharacterUnique;
        public bool m_bIsParty = true;
    }

    public int m_nDungeonTableID;
    public long m_nPartyMasterUnique;
    /// <summary>
    /// Empty by default; the party master unique is sent separately from this list.
    /// </summary>
    public SimplPartyInfo[] m_kInfo = new SimplPartyInfo[0];
}

public class DnResSystemMakeDungeon
{
    public int m_nResult;
    public int m_nDungeonUnique;
    public int m_nRandomSeed;
}

public class DnReqSystemEnterDungeon
{
    public int m_nDungeonTableID;
    public int m_nDungeonUnique;
    public long m_nCharacterUnique;
    public bool m_bUseKey = false;

	// 친구 만나기
	public long								m_nFriedAccountUniqueID = 0;
	public int								m_nFriedCost = 0;
}

public class DnResSystemEnterDungeon
{
    public int m_nResult;
    public bool m_bReEnter;

    public short m_nDefaultKey;
    public int m_nKeyUpdateSeconds;

    public bool m_bUseKey; // 던전에 진입할 때 열쇠 사용 여부
    public int  m_nDungeonStartTime; // 시간 체크 던전 시작 시간 체크
    public int m_nPartyTime;

	public long								m_nTotalCostGold = 0;		// 친구 만나기를 통해 지불한 골드
	public long m_nResultGold;

    /// <summary>
    /// Empty by default, so a response without party data reads as zero members.
    /// </summary>
    public long[] m_nPartyMembers = new long[0];

	public byte									m_nPartyCostExemptionCnt = 0;
}

public class MonsterKillInfoID
{
    public int m_nMonsterID;
    public short m_nKillCount;

    /// <summary>
    /// Stores the monster ID and kill count exactly as given; no range check is applied.
    /// </summary>
    public MonsterKillInfoID(int nMonsterID, short nKillCount)
    {
        m_nMonsterID = nMonsterID;
        m_nKillCount = nKillCount;
    }

    // 현재 정보에 입력 정보가 유효하지 않은지 체크
    // 동일하거나, 현재 정보보다 높으면 참
    public bool IsValid(MonsterKillInfoID kInfo)
    {
        // Compares only kill counts, never the monster ID: with this count 5, an argument of 5 or
        // 3 returns true and 6 returns false.
        return (kInfo.m_nKillCount <= m_nKillCount);
    }
}

public class MonsterKillInfoGrade
{
    public byte m_nMonsterGrade;
    public short m_nKillCount;

    public MonsterKillInfoGrade(byte nMonsterGrade, short nKillCount)
    {
        // Stores the grade and kill count unchanged.
        m_nMonsterGrade = nMonsterGrade;
        m_nKillCount = nKillCount;
    }

    // 현재 정보에 입력 정보가 유효하지 않은지 체크
    // 동일하거나, 현재 정보보다 높으면 참
    public bool IsValid(MonsterKillInfoGrade kInfo)
    {
        // Same rule as MonsterKillInfoID.IsValid, on counts only: with this count 10, an argument
        // of 10 returns true and 11 returns false, whatever the grade.
        return (kInfo.m_nKillCount <= m_nKillCount);
    }
}

public class DnReqSystemDungeonResult
{
    public long m_nCharacterUnique;
    public int m_nDungeonUnique;

    public long m_nTakeGold;
    public int  m_nTakeEXP;

    public byte        m_nDungeonResult;   // 0성공 1실패
    public byte        m_nClearGrade;      // 클리어 등급
    public bool        m_bLoadPacket;      // 사망으로인해 (part파일 + block)정보 패킷이 데이터가 왔을때, 버튼 못 누르게 막기, 
    public bool        m_bAllOpenMiniMap;  // 던전 Clear시 전체오픈

    /// <summary>
    /// Per-grade and per-monster kill lists start empty; each entry is checked by count through the
    /// IsValid methods above.
    /// </summary>
    public MonsterKillInfoGrade[] m_kMonsterKillGrade = new MonsterKillInfoGrade[0];
    public MonsterKillInfoID[] m_kMonsterKillID = new MonsterKillInfoID[0];

    /// <summary>
    /// Empty by default, like the pickup index list below.
    /// </summary>
    public long[] m_nRelayCharacterUnique = new long[0];

    public short[] m_nPickupItemIndexs = new short[0];
}

public class DungeonResultCharInfo
{
	public long								m_nCharacterUnique;
	public int								m_nCharacterExp;
	public byte								m_nCharacterLevel;
}

public class DnResSystemDungeonResult
{
    public DnResSystemDungeonResult() { }
    /// <summary>
    /// Sets only the result code and leaves every other field at its default; eERROR values can be
    /// passed after a cast to int.
    /// </summary>
    public DnResSystemDungeonResult(int nResult) { m_nResult = nResult; }

    /// <summary>
    /// Error codes run from -1010 up to -998. The enum's underlying type is int, so comparing it
    /// with m_nResult needs an explicit cast.
    /// </summary>
    public enum eERROR
    {
        NOT_PARTY_MEMBER = -1010,
		INVALID_PICKUP_ITEM = -1009,
        INVALID_DUNGEON = -1008,
        INVALID_TAKE_EXP = -1007,
        INVALID_TAKE_GOLD = -1006,
        INVALID_MONSTER_KILL = -1005,
        INVALID_SYNC_ITEM = -1004,
        INVALID_PLAYER_LEVEL = -1003,
        INVALID_RELAY_CHARACTER = -1002,
        INVALID_CLEAR_REWARD = -1001,
        DO_NOT_MAKE_DUNGEON = -1000, // 미궁 State가 아님

        // 던전 결과
        INVALID_CLEAR_RANK = -999,
        INVALID_RANK_REWARD = -998,
    }

    /// <summary>
    /// Holds either a result from the server or an eERROR value cast to int.
    /// </summary>
    public int m_nResult;
    public byte m_nDungeonResult;  // 0성공 -1실패
    public bool m_bLoadPacket;      // 사망으로인해 (part파일 + block)정보 패킷이 데이터가 왔을때, 버튼 못 누르게 막기, 
    public int m_nClearSeconds; // 던전 클리어 시간(초단위), -1은 실패
    public byte m_nSelectRewardIndex;   

    public short   m_nResultKey;
    public short   m_nChangeMaxKeyCount; // 현재 변경된 최대 Key 개수
    public short   m_nChangeMaxPVPCount; // 현재 변경된 최대 PVP 횟수(2012-05-22 던전의 최대 PVP횟수 관련 처리를 이쪽으로 이동)
    public int      m_nResultChargeCash;
    public int      m_nResultGameCash;
    public int m_nResultRaidDungeonEnterRemnantCnt;
    public int m_nResultNestDungeonEnterRemnantCnt;
    public long    m_nResultGameGold;
    public long[]  m_nRelayCharacterUnique = new long[0];

    public short m_nTeamLevel;
    public short m_nTeamExp;
	public short m_nEliteDungeonClearCnt;

    /// <summary>
    /// Reward lists and per-character results start empty, so a failed result with only m_nResult
    /// set still has non-null arrays.
    /// </summary>
    public DnItemNet[] m_kClearRewardItems = new DnItemNet[0];
    public DnItemNet[] m_kStarRewards = new DnItemNet[0];
    public DungeonResultCharInfo[] m_kCharInfo = new DungeonResultCharInfo[0];

    public int m_nBuffExp;
    public int m_nBuffGold;

    /// <summary>
    /// Empty by default; the same field appears on the post item response.
    /// </summary>
    public int[] m_HeroCollectionFocus = new int[0];
}

public class DnResSystemGOCommandList
{
    /// <summary>
    /// Empty by default, so an empty command list reads as zero entries rather than null.
    /// </summary>
    public GOCommand.GOCommandNet[] m_kGOCommandNets = new GOCommand.GOCommandNet[0];
}

[System.Serializable]
public class DnPost
{
    /// <summary>
    /// Serializable mail record; m_nIncludeType and m_nPostType are bytes that correspond to the
    /// nested eINCLUDE_TYPE and ePOST_TYPE enums.
    /// </summary>
    public long    m_nSenderAccountUnique;
    public long    m_nPostID;
    public bool    m_IsGet;

    public int     m_nCash;
    public long    m_nGold;
    public long    m_nCharacterUnique;
    public int     m_nEXP;
    public int     m_nSendTime;

    public byte	 m_nIncludeType;
    public byte    m_nPostType;
    public short   m_nKey;
    public short   m_nStar;
    public int		m_nReadTime;

    /// <summary>
    /// The sender nickname is a fixed 20-char buffer, while the message starts as an empty array
    /// and takes whatever length is assigned.
    /// </summary>
    public char[]  m_szSenderNickName = new char[20];
    public char[]  m_szMessage = new char[0];
    /// <summary>
    /// A default DnItemNet instance is created up front, so m_kItemNet is non-null even for mail
    /// without an item.
    /// </summary>
    public DnItemNet m_kItemNet = new DnItemNet();

    /// <summary>
    /// Byte-backed so a value converts directly to and from m_nIncludeType; NONE is 0 and MAX marks
    /// the end after STAR.
    /// </summary>
    public enum eINCLUDE_TYPE : byte
    {
        NONE    = 0,

        NOT     = 1,
        CASH    = 2,
        GOLD    = 3,
        EXP     = 4,
        ITEM    = 5,
        KEY     = 6,
        STAR	= 7,

        MAX     = 8,
    }

    /// <summary>
    /// Byte-backed to match m_nPostType.
    /// </summary>
    public enum ePOST_TYPE : byte
    {
        NONE                      = 0,

        NORMAL                    = 1,	// 사람 간의 일반 전송
        LARGE                     = 2,	// 금액이 동반되는 큰 메일
        RANKING_REWARD            = 3,
        MISSION_REWARD            = 4,
        EXCHANGE_BUY              = 5,
        EXCHANGE_SELL             = 6,
        EXCHANGE_CANCEL           = 7,
        SYSTEM                    = 8,
        TUTORIAL_REWARD           = 9,
        DUNGEON_REWARD            = 10,	// 던전 결과 보상
        DUNGEON_TAKE_ITEM         = 11,	// 던전 정산 보상 (획득 아이템)
        MONSTER_COLLECTION_REWARD = 12,
        ADMIN                     = 13,
        RETRUN_GEM                = 14,
        DUNGEON_IMMEDIATE_CLEAR   = 15,
        ALTAR_DRAGON_CLEAR        = 16,
        VIP_REWARD                = 17,
        BREAKUP_ITEM_REWARD       = 18,
        MAKEUP_ITEM_REWARD        = 19,
        ACHIEVEMENT_REWARD        = 20,
        THEME_REWARD              = 21,
        ATTENDACNE                = 22,
        MONTHLY_REWARD            = 23,
        MONTHLY_CASH_REWARD       = 24,
        DRAGONROAD_REWARD         = 25,
        DRAGONROAD_STAGE_REWARD   = 26,
        MAX                       = 27,
        REWARD_API                = 28,
    }
}



public class DnReqSystemPostRead
{
    /// <summary>
    /// Page number and mail category for one read request; the response echoes m_nCategory.
    /// </summary>
    public int m_nRequestPage;
    public byte m_nCategory;
}

public class DnResSystemPostRead
{
    public int m_nResult;
    /// <summary>
    /// m_nTotalCount is separate from m_kPosts, so the array can hold fewer entries than the total.
    /// </summary>
    public int m_nTotalCount;
    public DnPost[] m_kPosts = new DnPost[0];
    public byte m_nCategory;
}

public class DnReqSystemPostSend
{
    public long m_nReceiverAccountUnique;
    public char[] m_szMessage = new char[0];

    /// <summary>
    /// A null strMessage throws NullReferenceException at the Length read. Otherwise the buffer is
    /// sized to at most 512 chars (a 600-char string gets 512 slots, a 10-char string gets 10) and
    /// is then passed with the string to NetworkUtility.StringToChar.
    /// </summary>
    public void SetMessage(string strMessage)
    {
        m_szMessage = new char[System.Math.Min(strMessage.Length, 512)];
        NetworkUtility.StringToChar(strMessage, m_szMessage);
    }
};	

public class DnResSystemPostSend
{
    public int m_nResult;
};	

public class DnReqSystemPostGetItem
{
    public long m_nPostID;
};	

public class DnResSystemPostGetItem
{
    public int m_nResult;
    public byte m_nPhase;
    public long m_nPostID;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public long m_nResultGold;
    public int m_nResultEXP;
    public int m_nResultKey; // 열쇠와 입장권 2개의 아이템을 사용하는 임시처리를 위해 추가함
    public int m_nResultStar;

    /// <summary>
    /// Empty by default; the item field below is a non-null default instance.
    /// </summary>
    public int[] m_HeroCollectionFocus = new int[0];
    public DnItemNet m_kItemNet = new DnItemNet();

};	

public class DnReqSystemPostDelete
{
    public long m_nPostID;
};	

public class DnResSystemPostDelete
{
    public int m_nResult;
    public long m_nPostID;
};

public class DnResSystemPostNewCount
{
    /// <summary>
    /// One entry per mail category, pairing the category byte with its new-mail count.
    /// </summary>
    public class MailCount
    {
        public byte m_nCategory;
        public short m_nNewCount;
    }

    /// <summary>
    /// Empty by default, so an empty response reads as zero categories.
    /// </summary>
    public MailCount[] m_kMailCounts = new MailCount[0];
};


public class DnReqSystemInventoryUpgrade
{
	/// <summary>
	/// The client sends its current inventory size, and the response returns the upgraded size and
	/// its costs.
	/// </summary>
	public short							m_nCurrentInventoryCount = 0;
}

public class DnResSystemInventoryUpgrade
{
    public int m_nResult;
	public short							m_nUpgradeInventoryCount = 0;
    public int m_nCostGold;
    public int m_nCostCash;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
};

public class DnReqSystemDefaultKeyUpdate
{
    public short m_nDefaultKey;
    public int m_nKeyUpdateSeconds;
}

public class DnResSystemDefaultKeyUpdate
{
    public int m_nResult;
    public short m_nDefaultKey;
    public int m_nKeyUpdateSeconds;
}

public class DnReqSystemConnectState
{
    public long           m_nAccountUnique;
}

public class DnResSystemConnectState
{
    public long m_nAccountUnique;
    public byte m_nConnectState;  // 0접속종료 1접속
}

public class DnReqSystemDumpDungeonInfo
{
    /// <summary>
    /// Per-monster counts used in the dump; the grade counts are a flat int array and the kill
    /// records reuse MonsterKillInfoGrade.
    /// </summary>
    public class MosnsterCountInfo
    {
        public int m_nMonsterID;
        public int m_nMonsterCount;
    }

    public int m_nErrorType;
    public long m_nCharacterUnique;
    public int  m_nDungeonTableID;
    public int  m_nDungeonUnique;
    public int  m_nDungeonSeed;

    public int  m_nGainGold;    // 그동안 얻었던 전체 골드 
    public int  m_nTotalGold;   // 획득 했던 골드 + remain 획득 골드
    public int  m_nGainEXP;     // 그동안 얻었던 전체 Exp
    public int  m_nTotalEXP;    // 획득 했던 경험치(전 플레이어) + remain 경험치(전 플레이어)
    public int	m_nPartyCount;	// 파티 숫자

    public int  m_nTakeGold;    // 현재 플레이어가 획득한 전체 골드 
    public int  m_nTakeEXP;     // 현재 플레이어가 획득한 전체 Exp

    public DnItemNet[] m_kDropItems = new DnItemNet[0];
    public int[] m_nMonsterGradeInfos = new int[0];
    public MosnsterCountInfo[] m_kMonsterInfos = new MosnsterCountInfo[0];
    public MonsterKillInfoGrade[] m_kMonsterKill = new MonsterKillInfoGrade[0];
}

public class DnReqSystemDungeonRevive
{
    /// <summary>
    /// The request and the response both carry the revive-all flag, which defaults to false.
    /// </summary>
    public bool m_IsAllRevive = false;
}

public class DnResSystemDungeonRevive
{
	public int								m_nResult;
	public int								m_nCostChargeCash = 0;
	public int								m_nCostGameCash = 0;
    public bool m_IsAllRevive = false;
}

public class DnReqSystemWealthExchange
{
    public int m_nTableID;
}

public class DnResSystemWealthExchange
{
    public int m_nResult;
    public byte m_nTradeType;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public long m_nGoldResult;
    public short m_nKeyResult;
    public short m_nTicketResult;
    public byte m_nGoldBuyLimitCnt;
}

public class DnReqSystemWealthExchange_2
{
    public byte m_nBuyType;
}

public class DnResSystemWealthExchange_2
{
    public int m_nResult;
    public byte m_nWealthType;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public long m_nResultGold;
    public short m_nResultTimeCount;
    public int m_nResultAmount;
    public int m_nResultMagnification;
    public DnWealthInfoNet[] m_kWealthInfos = new DnWealthInfoNet[0];
}

public class DnReqSystemCashBuy
{
    /// <summary>
    /// Values sent in the m_nPurchaseType byte. m_nFenvirioPurchase is sized by the caller, since
    /// no length is set here.
    /// </summary>
    public enum PURCHASE_TYPE
    {
        NONE        = 0,
        GOOGLE_PLAY = 1,
        APP_STORE   = 2,
        OLLEH_MARKET = 3,
        T_STORE     = 4, // SK
        SNDA_STORE  = 5, // 중국
        FENVIRIO_BILLING = 6, // 태국
    }

    /// <summary>
    /// Holds a PURCHASE_TYPE value cast to byte.
    /// </summary>
    public byte m_nPurchaseType;
    public int  m_nTableID;
    /// <summary>
    /// This array has no initializer, so unlike the other array fields in this file it is null
    /// until assigned.
    /// </summary>
    public byte[] m_nFenvirioPurchase;
}

public class DnReqSystemCashBuy_GooglePlay
{
    /// <summary>
    /// The parameterless constructor leaves every char array empty and the time and state at 0.
    /// </summary>
    public DnReqSystemCashBuy_GooglePlay()
    {

    }

    /// <summary>
    /// Each string argument goes through NetworkUtility.StringToChar2, and the char array it
    /// returns replaces the matching field's empty default. Purchase time and state are stored
    /// unchanged.
    /// </summary>
    public DnReqSystemCashBuy_GooglePlay(string packageName,
                                         string orderId,
                                         string productId,
                                         string developerPayload,
                                         string type,
                                         long purchaseTime,
                                         byte purchaseState,
                                         string purchaseToken,
                                         string signature,
                                         string originalJson)
    {
        m_szPackageName = NetworkUtility.StringToChar2(packageName);
        m_szOrderId = NetworkUtility.StringToChar2(orderId);
        m_szProductId = NetworkUtility.StringToChar2(productId);
        m_szDeveloperPayload = NetworkUtility.StringToChar2(developerPayload);
        m_szType = NetworkUtility.StringToChar2(type);
        m_nPurchaseTime = purchaseTime;
        m_nPurchaseState = purchaseState;
        m_szPurchaseToken = NetworkUtility.StringToChar2(purchaseToken);
        m_szSignature = NetworkUtility.StringToChar2(signature);
        m_szOriginalJson = NetworkUtility.StringToChar2(originalJson);
    }

    //#04267. [버그] 새로 접속한 핸드폰에서, 이전 핸드폰에서 가졌던 영수증을 다시 보냅니다
    public long m_nPurchaseTime;
    /// <summary>
    /// A purchase state byte taken directly from the constructor argument.
    /// </summary>
    public byte m_nPurchaseState;

    public char[]  m_szPackageName = new char[0];
    public char[]  m_szOrderId = new char[0];
    public char[]  m_szProductId = new char[0];
    public char[]  m_szDeveloperPayload = new char[0];
    public char[]  m_szType = new char[0];
    public char[]  m_szPurchaseToken = new char[0];
    public char[]  m_szSignature = new char[0];
    public char[]  m_szOriginalJson = new char[0];
};

public class DnReqSystemCashBuy_AppStore
{
    /// <summary>
    /// The parameterless constructor leaves the three char arrays empty and the quantity at 0.
    /// </summary>
    public DnReqSystemCashBuy_AppStore()
    {

    }

    /// <summary>
    /// Converts the three strings with NetworkUtility.StringToChar2 and stores the quantity as
    /// given.
    /// </summary>
    public DnReqSystemCashBuy_AppStore(string productIdentifier, string transactionIdentifier, string base64EncodedTransactionReceipt, int quantity)
    {
        m_szProductIdentifier               = NetworkUtility.StringToChar2(productIdentifier);
        m_szTransactionIdentifier           = NetworkUtility.StringToChar2(transactionIdentifier);
        m_szBase64EncodedTransactionReceipt = NetworkUtility.StringToChar2(base64EncodedTransactionReceipt);
        m_nQuantity                         = quantity;
    }

    public char[]  m_szProductIdentifier = new char[0];
    public char[]  m_szTransactionIdentifier = new char[0];
    public char[]  m_szBase64EncodedTransactionReceipt = new char[0];
    public int     m_nQuantity;
};

public class DnResSystemCashBuy
{
    public int m_nResult;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public int m_nVipPoint;
    /// <summary>
    /// A default DnMonthlyGoodsNet instance is created, so this is non-null even when no monthly
    /// goods were bought.
    /// </summary>
    public DnMonthlyGoodsNet m_kMonthlyGoodsInfo = new DnMonthlyGoodsNet();
};

public class DnResSystemNotifyGetItem
{
    public long			m_nAccountUnique;
    /// <summary>
    /// A fixed 20-char nickname buffer, the same size as DnPost's sender nickname.
    /// </summary>
    public char[]		m_szNickName = new char[20];

    // 방어되지 않음
    public DnItemNet	m_kItem = new DnItemNet();
};

public class DnReqSystemDungeonResultItem
{
    public int m_nDungeonUnique;
    public byte m_nSelectedRewardIdx;
};

public class DnResSystemDungeonResultItem
{
    public int m_nResult;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public byte m_nSelectRewardIndex;
};

[System.Serializable]
public class DnResSystemReadAchievement
{
    public int m_nResult;
    public DnAchievementNet[] m_kAchievement = new DnAchievementNet[0];
};

public class DnReqSystemMakeAchievement
{
    public byte m_nPeriod;
    public bool m_bExpire;
};

public class DnReqSystemResultAchievement
{
    public byte m_nPeriod;
};

public class DnResSystemResultAchievement
{
    public int m_nResult;
    public byte m_nPeriod;
    public int[] m_nTableIDs = new int[0];
    public long m_nRewardGold;
    public long m_nResultGold;
    public int  m_nRewardCash;
    public int  m_nResultChargeCash;
    public int  m_nResultGameCash;
    public short m_nRewardKey;
    public short m_nResultKey;
    public short m_nRewardStar;
    public short m_nResultStar;

    public DnItemNet[] m_kRewardItems = new DnItemNet[0];
};

public class DnReqSystemResultAchievementOne
{
    public byte m_nPeriod;
    public int  m_nTableID;
};

public class DnResSystemResultAchievementOne
{
    public int m_nResult;
    public byte m_nPeriod;
    /// <summary>
    /// Despite the plural name this is a single int, unlike the int array in
    /// DnResSystemResultAchievement.
    /// </summary>
    public int m_nTableIDs;
    public long m_nRewardGold;
    public long m_nResultGold;
    public int m_nRewardCash;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public short m_nRewardKey;
    public short m_nResultKey;
    public short m_nRewardStar;
    public short m_nResultStar;

    public bool m_bIsTeamLevelUp;
    public short m_nTeamLevel;
    public short m_nTeamExp;

    public byte m_nVipGrade;
    public int m_nVipPoint;

    public DnItemNet[] m_kRewardItems = new DnItemNet[0];
};

public class DnReqSystemPVPCountUpdate
{
    public int m_nPVPUpdateSeconds;
}

public class DnResSystemPVPCountUpdate
{
    public int m_nResult;
    public short m_nPVPCount;
    public int m_nPVPUpdateSeconds;
}

[System.Serializable]
public class TimeCount
{
    /// <summary>
    /// Serializable counter: a current and a maximum count, the server's update seconds, and a
    /// client-only countdown.
    /// </summary>
    public byte m_nType;                // 0시간 회복
    public short m_nCurrentCount;
    public short m_nMaxCount;
    public int m_nUpdateSeconds;

    /// <summary>
    /// Excluded from serialization, so this countdown is never persisted and starts at 0.0 in each
    /// new instance.
    /// </summary>
    [System.NonSerialized]
    public float ProcessInterval = 0.0f;

    /// <summary>
    /// Every serialized field starts at 0. With max 0, IsFullCount is true for any non-negative
    /// current count.
    /// </summary>
    public TimeCount()
    {
        m_nType = 0;
        m_nCurrentCount = 0;
        m_nMaxCount = 0;
        m_nUpdateSeconds = 0;
    }

    /// <summary>
    /// Copies the four serialized fields but not ProcessInterval, so a running countdown survives
    /// copying a server update over this object.
    /// </summary>
    public void Set(TimeCount kOther)
    {
        m_nType = kOther.m_nType;
        m_nCurrentCount = kOther.m_nCurrentCount;
        m_nMaxCount = kOther.m_nMaxCount;
        m_nUpdateSeconds = kOther.m_nUpdateSeconds;
    }

    /// <summary>
    /// True once current reaches or passes max: max 5 with current 5 or 6 is full, and current 4 is
    /// not.
    /// </summary>
    public bool IsFullCount
    {
        get
        {
            return (m_nMaxCount <= m_nCurrentCount);
        }
    }

    /// <summary>
    /// A negative nUpdateSeconds, including the default -1, leaves m_nUpdateSeconds unchanged.
    /// Set(3) changes only the count, while Set(3, 0) also sets the seconds to 0.
    /// </summary>
    public void Set(short nCount, int nUpdateSeconds = -1)
    {
        m_nCurrentCount = nCount;
        if (0 <= nUpdateSeconds)
        {
            m_nUpdateSeconds = nUpdateSeconds;
        }
    }

    /// <summary>
    /// A per-frame timer. Because ProcessInterval starts at 0, the first call returns true at once
    /// and reloads the full interval. Any overshoot is discarded, not carried over: with interval
    /// 1.0 and 0.016-second steps, the value reaches 0.008 after 62 calls and -0.008 on the 63rd,
    /// which fires and resets it to exactly 1.0.
    /// </summary>
    public bool CheckProcessInterval(float fDelta, float fResetInterval)
    {
        ProcessInterval -= fDelta;

        bool bCheck = (0.0f >= ProcessInterval);
        if (bCheck)
        {
            ProcessInterval = fResetInterval;
        }
        return bCheck;
    }
}

public class DnReqSystemTimeCountUpdate
{
    public byte m_nType;
}

public class DnResSystemTimeCountUpdate
{
    public int m_nResult;
    public byte m_nType;
    public short m_nCurrentCount;
    public int m_nUpdateSeconds;
}

public class DnReqSystemDungeonImmediateClear
{
    /// <summary>
    /// The ticket item serial, the dungeon, a clear count and a cash flag together describe one
    /// instant-clear request.
    /// </summary>
    public long m_nDungeonResultTicketItemSerialID;
    public int m_nDungeonTableID;
    public short m_nDungeonClearCnt;
    public bool m_nUseCash;
}

public class DnResSystemDungeonImmediateClear
{
    public int m_nResult;
    public long m_nResultGold;
    public short m_nResultKeyCnt;
    public short m_nResultTeamExp;
    public short m_nResultTeamLevel;
    public int m_nResultDungeonClearCnt;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    /// <summary>
    /// Both result lists start empty.
    /// </summary>
    public DnDungeonImmediateClearNet[] m_kDungeonImmediateClearNet = new DnDungeonImmediateClearNet[0];
    public DnItemNet[] m_kBonusItems = new DnItemNet[0];
    public short m_nResultStar;

	/// <summary>
	/// Both counters default to 0 when the response does not set them.
	/// </summary>
	public short							m_nEliteDungeonClearCnt = 0;
	public short							m_nRemainderDungeonResultTicketItemCnt = 0;
}

public class DnResSystemRefreshCash
{
    public int m_nResult;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public int m_nVIPPoint;
}

public class DnResAutoCombat
{
    public int m_nResult;
}

public class DnReqVipGradeUp
{
	/// <summary>
	/// The grade is sent as an int and echoed back in the response with the updated counters.
	/// </summary>
	public int								m_nVipGrade = 0;
}

public class DnResVipGradeUp
{
    public int m_nResult;
	public int								m_nVipGrade = 0;
    public short m_nCurrentDungeonAutoClearCnt;
    public short m_nCurrentnAltarTicketCnt;
}

public class DnReqSystemDungeonThemeItem
{
	/// <summary>
	/// The theme ID and reward index are echoed back in the response to identify which reward was
	/// claimed.
	/// </summary>
	public int								m_nThemeID = 0;
	public byte								m_nRewardIndex = 0;
}

public class DnResSystemDungeonThemeItem
{
    public int m_nResult;
	public int								m_nThemeID = 0;
	public byte								m_nRewardIndex = 0;
}

[System.Serializable]
public class DnWealthInfoNet
{
    /// <summary>
    /// Serializable per-type purchase limit state; the constructor zeroes all four fields and Set
    /// copies them one by one.
    /// </summary>
    public byte m_nWealthType;
    public byte m_nRepeatCnt;
    public byte m_nBuyLimitCnt;
    public int m_nBuyLimitExpireDate;

    public DnWealthInfoNet()
    {
        m_nWealthType = 0;
        m_nRepeatCnt = 0;
        m_nBuyLimitCnt = 0;
        m_nBuyLimitExpireDate = 0;
    }

    /// <summary>
    /// Copies every field from kOther; a null kOther throws NullReferenceException.
    /// </summary>
    public void Set(DnWealthInfoNet kOther)
    {
        m_nWealthType = kOther.m_nWealthType;
        m_nRepeatCnt = kOther.m_nRepeatCnt;
        m_nBuyLimitCnt = kOther.m_nBuyLimitCnt;
        m_nBuyLimitExpireDate = kOther.m_nBuyLimitExpireDate;
    }
}

[System.Serializable]
public class DnMonthlyGoodsNet
{
    /// <summary>
    /// The empty constructor leaves the type and both dates at 0.
    /// </summary>
    public byte m_nMonthlyType;
    public int  m_nStartDate;
    public int m_nEndDate;

    public DnMonthlyGoodsNet()
    {
    }

    /// <summary>
    /// A field-by-field copy, matching the Set pattern used by DnWealthInfoNet and TimeCount.
    /// </summary>
    public void Set(DnMonthlyGoodsNet kOther)
    {
        m_nMonthlyType = kOther.m_nMonthlyType;
        m_nStartDate = kOther.m_nStartDate;
        m_nEndDate = kOther.m_nEndDate;
    }
}

// 업적
public class DnReqSkipAchievement
{
	/// <summary>
	/// The achievement table ID defaults to 0.
	/// </summary>
	public int								m_nTableID = 0;
}

public class DnResSkipAchievement
{
	public int								m_nResult;
}

// 업적 완료 해기(접속 종료시) 업적 완료 가능 업적 이면
public class DnReqSystemAchievementComplete
{
	/// <summary>
	/// Both fields default to 0.
	/// </summary>
	public int								m_nAchievementType = 0;
	public int								m_nSpecialTargetID = 0;
}

public class DnResSystemAchievementComplete
{
	public int								m_nResult;
}

// 업적이 완료 됬는지 확인
public class DnReqSystemIsAchievementComplete
{
	/// <summary>
	/// The period and table ID both default to 0; the response's completion flag defaults to false.
	/// </summary>
	public byte								m_nPeriod = 0;
	public int								m_nTableID = 0;
}

public class DnResSystemIsAchievementComplete
{
	public int								m_nResult;
	public bool								m_bIsComplete = false;
}

public class DnReqTestAccountDelete
{
	/// <summary>
	/// A fixed 20-byte ID buffer, sized here rather than by the caller.
	/// </summary>
	public byte[]							m_cID = new byte[20];
}

public class DnResTestAccountDelete
{
	public int								m_nResult;
}

public class DnReqVillageStructureInfo
{
    public long                             m_nAccountUnique;
}

public class DnResVillageStructureInfo
{
    /// <summary>
    /// These constants size every StructureNet's arrays: five part IDs and two color IDs, allocated
    /// anew for each instance.
    /// </summary>
    public const int MAX_PARTS_NUM = 5;
    public const int MAX_COLOR_NUM = 2;

    public class StructureNet
    {
        public long m_nStructureUnique;
        public int m_nClassID;
        public byte m_nLevel;
        public int[] m_nPartID = new int[MAX_PARTS_NUM];
        public int[] m_nColorID = new int[MAX_COLOR_NUM];
    }

    public int m_nResult;
    /// <summary>
    /// Empty by default, so a failed lookup still yields a non-null array.
    /// </summary>
    public StructureNet[] m_kStructureNet = new StructureNet[0];
}


public class DnReqVillageWorkerNpcInfo
{
    public long                             m_nAccountUnique;
}

public class WorkerNpcNet
{
    public long m_nWorkerNpcUnique;
    public int m_nWorkerNpcClassID;
    public int m_nRandomSeed;
    public byte m_nBornType;

    /// <summary>
    /// The enum's underlying type is int while m_nBornType is a byte, so converting between them
    /// needs a cast.
    /// </summary>
    public enum eBORN_TYPE
    {
        NONE    = 0,
        SYSTEM  = 1,
        BUY     = 2,
    }
}

public class DnResVillageWorkerNpcInfo
{
    public int m_nResult;
    public WorkerNpcNet[] m_kWorkerNpc = new WorkerNpcNet[0];
}


public class DnReqVillageWorkStatus
{
    public long                             m_nAccountUnique;
}

public class DnResVillageWorkStatus
{
    public class WorkStatusNet
    {
        public long m_nWorkerNpcUnique;
        public long m_nStructureUnique;
        public int m_nElementID;
        public int m_nTime;
    }

    public int m_nResult;
    /// <summary>
    /// Each entry ties a worker NPC to a structure by their unique IDs, with an element ID and a
    /// time value.
    /// </summary>
    public WorkStatusNet[] m_nWorkStatus = new WorkStatusNet[0];
}

public class DnReqVillageAddWorkerNpc
{
    public long m_nUseItemSerialID;
    /// <summary>
    /// The request sends the item to use along with x and y values; the response echoes x and y
    /// back with the new worker's IDs and random seed.
    /// </summary>
    public float x;
    public float y;
}

public class DnResVillageAddWorkerNpc
{
    public int  m_nResult;
    /// <summary>
    /// The response carries the ordering account separately from the worker ID, as the remove
    /// response does as well.
    /// </summary>
    public long m_nOrderAccountUnique;
    public long m_nUseItemSerialID;
    public long m_nWorkerNpcUnique;
    public int  m_nWorkerNpcClassID;
    public int  m_nRandomSeed;
    public float x;
    public float y;
}


public class DnReqVillageRemoveWorkerNpc
{
    /// <summary>
    /// Only the worker's unique ID is needed to request removal.
    /// </summary>
    public long m_nWorkerNpcUnique;
}

public class DnResVillageRemoveWorkerNpc
{
    public int m_nResult;
    public long m_nOrderAccountUnique;
    public long m_nWorkerNpcUnique;
}
