using UnityEngine;

/* ============================== 아이템 강화/제련 ============================== */
public class DnResItemUpgrade {
	public int m_nResult;                                               /// 결과
	
	public long	m_nUpgradeItemSerialID;								/// 강화 대상 아이템 SerialID
	public long	m_nMaterialItemSerialID;							/// 강화 재료 아이템 SerialID

	/// <summary>
	/// Defaults to 0 when the response does not set it.
	/// </summary>
	public long m_nCostGold = 0;									// 사용된 Gold정보.
	public long m_nResultGold = 0;									// 결과후 소유 Gold정보.

	// 결과.
	public DnItemNet            m_kResultItem = new DnItemNet();		// 강화된 아이템 정보.
}

/* ============================== Inven ============================== */
public class DnResMakeUpItem {
	public int m_nResult;                                           	// 결과

	public int m_nMakeUpItmeResult;										// 아이템 짜깁기 결과.

	/// <summary>
	/// Empty arrays rather than null, so a result with no changed or deleted items loops zero
	/// times.
	/// </summary>
	public DnItemNet[]          m_kResultItems = new DnItemNet[0];		// 갱신된 아이템 정보.
	public DnItemNetDelete[]    m_kUseItems = new DnItemNetDelete[0]; 	// 삭제된 아이템 정보.

	public long m_nResultGold;											// 결과후 소유 Gold정보.
}

/* ============================== Ui ============================== */
public class DnResTreasureBoxInfo {
	public int m_nResult;                                           // 결과
	public DnTreasureBoxNet m_kTreasureBoxInfo = new DnTreasureBoxNet();	// 보물 상자 mission id 정보
}

/* ============================== ETC ============================== */
[System.Serializable]
public class AuthData
{
	public string FenvirioSessionToken;
    public int GameVersion;
}

/* ============================== Rank ============================== */
public class DnResSearchRank {
	public int m_nResult;															// 결과
	public int m_nPvpStartTime;
	public int m_nPvpEndTime;

	public byte m_nRankType;														// 순위 분류 (개인, 문파, 면 주지사 : DnRankConsts::Type)

	public RankingInfo m_kInfo = new RankingInfo();									// 요청 공통 순위정보
}

public class DnResSearchCharacterPointRank {
	public int m_nResult;															// 결과

	public byte m_nRankType;														// 순위 분류 (상위 20%, 10%, 5%, 1%)

	/// <summary>
	/// Unlike the other arrays in these responses, this one has no initializer and stays null until
	/// assigned, so check it before iterating.
	/// </summary>
	public RankingInfo[] m_kInfos;													// 요청 공통 순위정보
	public long[] m_nCharacterUniques = new long[0];								// 요청 캐릭터 Unique 정보
}
/* ============================== Social ============================== */
public class DnResSocialFriendAdd {
	public int m_nResult;															// 결과
	public long m_nAddAccountUnique;												// 친구 요청 계정 Unique
	public byte m_nFriendStste;														// 친구 신청 상태
	
	/// <summary>
	/// Starts as 20 '\0' characters, so a name that was never filled converts to a string of NUL
	/// characters, not an empty string.
	/// </summary>
	public char[] m_szNickName = new char[20];		// 친구 요청 보낸 캐릭터 이름
}

public class DnResSocialSearchFriend {
	public int m_nResult;															// 결과
	public int m_nTotalCount;														// 검색 결과 총 인원
	
	public SocialInfoNet[] m_kInfos = new SocialInfoNet[0];							// 친구 리스트 정보
}

public class DnResSocialFriendRecommendList {
	public int m_nResult;															// 결과
	
	public SocialInfoNet[] m_kInfos = new SocialInfoNet[0];							// 추천 친구 리스트 정보
}

public class DnResSocialDeleteFriendList {
	public int m_nResult;															// 결과
	public int m_nTotalCount;														// 삭제 친구 리스트 총 인원
	
	public SocialInfoNet[] m_kInfoNet = new SocialInfoNet[0];						// 삭제 친구 리스트 정보
}

public class DnResSocialActionLog {
	public int m_nResult;															// 결과
	
	public SocialInfoNet[] m_kInfoNet = new SocialInfoNet[0];						// 활동 로그 정보
}

public class DnResSocialGetNickName {
	public int m_nResult;															// 결과
	
	public long m_nRequestAccountUnique;											// 요청 계정 Unique	
	/// <summary>
	/// Same 20-character buffer as the friend-add response; an unfilled name is all '\0'.
	/// </summary>
	public char[] m_szNickName = new char[20];		// 친구 요청 보낸 캐릭터 이름
}
