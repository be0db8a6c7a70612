/// <summary>
/// Friend, follower, profile, search and recommendation messages. Most list requests start
/// m_nRequestPage at 1, while DnReqSocialFriendList leaves it at 0.
/// </summary>
public class DnReqSocialFriendAdd
{
    public long m_nAddAccountUnique;
}

public class DnReqSocialFriendRemove
{
    public long m_nRemoveAccountUnique;
}

public class DnResSocialFriendRemove
{
    public int m_nResult;
    public long m_nRemoveAccountUnique;
    /// <summary>
    /// Uses the same byte count and int time types as m_nFriendDeleteCount and m_nFriendDeleteTime
    /// in DnResLoginLogin.
    /// </summary>
    public byte m_nFriendDeleteCount;
    public int m_nFriendDeleteTime;
}

public class DnReqSocialFriendList
{
    public int m_nRequestPage;
}

public class DnResSocialFriendList
{
    public int m_nResult;
    /// <summary>
    /// A separate int, so it can differ from the number of entries in m_kInfoNet.
    /// </summary>
    public int m_nTotalCount;
    public SocialInfoNet[] m_kInfoNet = new SocialInfoNet[0];
}

public class DnReqSocialProfileChange
{
    /// <summary>
    /// Raw picture bytes; the array starts empty.
    /// </summary>
    public byte[] m_bytPicture = new byte[0];
}

public class DnResSocialProfileChange
{
    public int m_nResult;
}

public class DnReqSocialFollowerList
{
    public int m_nRequestPage = 1;
}

public class DnResSocialFollowerList
{
    public int m_nResult;
    public int m_nTotalCount;
    public SocialInfoNet[] m_kInfos = new SocialInfoNet[0];
}

public class DnReqSocialSearchFriend
{
	public char[] m_szSearchNickName = new char[20];
	public int m_nRequestPage = 1;

	public DnReqSocialSearchFriend()
	{
	}

	/// <summary>
	/// Fills only the 20-char nickname buffer, so m_nRequestPage keeps its default of 1.
	/// </summary>
	public DnReqSocialSearchFriend(string strSearchNickName)
	{
		NetworkUtility.StringToChar(strSearchNickName, m_szSearchNickName);
	}
}

public class DnReqSocialFriendRegistrationList
{
	public int m_nRequestPage = 1;
}

public class DnResSocialFriendRegistrationList
{
	public int m_nResult;
	public int m_nTotalCount;
	/// <summary>
	/// Requested and recommended friends come back in two separate lists, both empty by default.
	/// </summary>
	public SocialInfoNet[] m_kRequestFriendList = new SocialInfoNet[0];
	public SocialInfoNet[] m_kRecommandFriendList = new SocialInfoNet[0];
}

public class DnReqSocialDeleteFriendList
{
    public int m_nRequestPage = 1;
}

public class DnReqSocialDungeonRecommendList
{
	public int m_nDungeonSetTableID;
}

public class DnResSocialDungeonRecommendList
{
	public int m_nResult;
	public DungeonRecommend[] m_kRecommends = new DungeonRecommend[0];

	/// <summary>
	/// Nested pair of account and character uniques.
	/// </summary>
	public class DungeonRecommend
	{
		public long m_nAccountUnique;
		public long m_nCharacterUnique;
	}
}

public class DnReqSocialGetNickName
{
	//요청 아이디
	public long m_nRequestAccountUnique;
}

public class DnReqSocialGoldTreeInfo
{
	//요청 아이디
	public long m_nRequestAccountUnique;
}
