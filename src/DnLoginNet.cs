/*
 * Message classes for account creation, nickname setup, login, game-server login, tutorials, auth
 * handshakes, ping and monthly rewards. Constructors turn strings into char arrays through
 * NetworkUtility. StringToChar receives a preallocated fixed-length array, while StringToChar2
 * returns a new array that replaces a zero-length default. DnResLoginLogin is the large login
 * reply, bundling account, currency, inventory limits, five per-character slots and lists of
 * timers, wealth, treasure box and monthly goods info. Parameterless constructors leave every
 * field at its initializer.
 */
using System;
using UnityEngine;

public class DnReqLoginCreateAccount 
{
    /// <summary>
    /// Fixed buffers: 20 chars for the ID and password and 15 for the public IP. The buffer sizes
    /// are set here, not by the input strings.
    /// </summary>
    public char[] m_cID = new char[20];
    public char[] m_cPW = new char[20];
    public char[] m_cPublicIP = new char[15];

    public DnReqLoginCreateAccount()
    {
    }
    
    public DnReqLoginCreateAccount(string strID, string strPW, string strPublicIP)
    {
        NetworkUtility.StringToChar(strID, m_cID);
        NetworkUtility.StringToChar(strPW, m_cPW);
        NetworkUtility.StringToChar(strPublicIP, m_cPublicIP);
    }
}
            
public class DnResLoginCreateAccount
{
    /// <summary>
    /// Named result codes for m_nResult; compare against these instead of the literal numbers.
    /// </summary>
    public const int ERROR_ALREADY_NICKNAME     = 1050000001;
    public const int ERROR_ALREADY_ID           = 1050000002;

    public int m_nResult;
    public Int64 m_nAccountID;
    public char[] m_cCountryCode = new char[10];
}

public class DnReqCreateNickName 
{
    public Int64 m_nAccountID;
    public char[] m_cID = new char[20];
    public char[] m_cNickName = new char[20];

    public DnReqCreateNickName()
    {
    }
    
    public DnReqCreateNickName(string strID, string strNickName, Int64 accountid)
    {
        NetworkUtility.StringToChar(strID, m_cID);
        NetworkUtility.StringToChar(strNickName, m_cNickName);

        // The account ID is stored as given; only the two strings pass through the conversion
        // helper.
        m_nAccountID = accountid;
    }    
}

public class DnResCreateNickName
{
    public int m_nResult;
}                    
         
public class DnReqDeviceLogin
{
    public char[] m_cID = new char[20];
}           

public class DnReqLoginLogin 
{
    public byte m_nCurrentPlatform;
    public char[] m_cID = new char[20];
    public char[] m_cPW = new char[20];
    /// <summary>
    /// Starts at zero length and is replaced by StringToChar2's result in the full constructor. Its
    /// length therefore follows the device ID string, not a fixed buffer.
    /// </summary>
    public char[] m_cDeviceID = new char[0];
    /// <summary>
    /// Neither constructor assigns this, so every instance carries this value unless a caller sets
    /// the field afterwards.
    /// </summary>
    public int      m_nGameVersion = 10000012;
    public char[] m_cCountryCode = new char[0];

    public DnReqLoginLogin()
    {
    }
    
    /// <summary>
    /// strDeviceID and strCountryCode default to null and are passed to StringToChar2 as given.
    /// </summary>
    public DnReqLoginLogin(string strID, string strPW, byte nCurrentPlatform, string strDeviceID = null, string strCountryCode = null)
    {
        NetworkUtility.StringToChar(strID, m_cID);
        NetworkUtility.StringToChar(strPW, m_cPW);
        m_nCurrentPlatform = nCurrentPlatform;
        m_cDeviceID = NetworkUtility.StringToChar2(strDeviceID, 0);
        m_cCountryCode = NetworkUtility.StringToChar2(strCountryCode, 0);
    }
}
    
public class DnCharNick 
{
    public char[] m_szCharNickName = new char[20];
}

public class DnResLoginLogin
{
    public int m_nResult;
    public byte m_nPhase;
    public int m_nServerLoginTime;
    public int m_nGSPort;
    public char[] m_szGSIP = new char[0];
    public Int64 m_nAccountUnique;
    public char[] m_szNickName = new char[20];
    public char[] m_szCountryCode = new char[10];
    /// <summary>
    /// Same 17-byte size as m_bytSessionKey in DnReqLoginGS_Login.
    /// </summary>
    public byte[] m_bytSessionKey = new byte[17];
    public byte m_nGOLevel;
    public Int64 m_nCurrentCharacterUnique;
    /// <summary>
    /// This array and the four after it are all sized five; the nickname array is built through
    /// NetworkUtility.CreateArray instead of new.
    /// </summary>
    public Int64[] m_nCharacterUnique = new Int64[5];
    public byte[] m_nCharacterClassID = new byte[5];
    public DnCharNick[] m_kCharNick = NetworkUtility.CreateArray<DnCharNick>(5);
    public bool[] m_bIsLeader = new bool[5];
    public int[] m_nAvatarID = new int[5];
    public int m_nChargeCash;
    public int m_nGameCash;
    public Int64 m_nGold;
    public Int16 m_nMaxBaseInventory;
    public Int16 m_nMaxClearRankInventory;
    public Int16 m_nMaxFriend;
    public int m_nNoneReadPostCount;
    public Int16 m_nStar;
    public int m_nGachaUpdateTime;
    public int m_nGachaRandomSeed;

    public byte m_nFriendDeleteCount;
    public int m_nFriendDeleteTime;

    public int m_nItemStoreRandomSeed;
    public int m_nItemStoreUpdateTime;

    public int m_nVIPPoint;

    public byte m_nPartyCostExemptionCnt;
    public int m_nPartyCostExemptionUpdateDate;

    public int m_nVipRewardItemFlag;

    public byte m_nVipGrade;

	/// <summary>
	/// Three entries, unlike the five per-character arrays above.
	/// </summary>
	public byte[] m_nTagMatchCharacterIndex = new byte[3];

	// 팀 경험치
	public Int16 m_nTeamLevel;
	public Int16 m_nTeamExp;

    /// <summary>
    /// This list and the three below start empty, so a reply missing them still reads as empty
    /// lists.
    /// </summary>
    public TimeCount[] m_kTimeCounts = new TimeCount[0];

    public DnWealthInfoNet[] m_kWealthInfos = new DnWealthInfoNet[0];

    public DnTreasureBoxNet[] m_kTreasureBoxInfos = new DnTreasureBoxNet[0];

    public DnMonthlyGoodsNet[] m_kMonthlyGoodsInfos = new DnMonthlyGoodsNet[0];

    //rebirth
    public int m_nDragonRoad_PresetID;
    public int m_nDragonRoad_Stage;
    public int m_nPoint;

    public Int16 m_nContinueCount;

	//CharacterFocus
	public int[] m_HeroCollectionFocus = new int[0];


    public DnResLoginLogin()
    {
    }
    
    /// <summary>
    /// Sets only m_nResult; every other field keeps its initializer value.
    /// </summary>
    public DnResLoginLogin(int nResult)
    {
        m_nResult = nResult;
    }
};

public class DnReqLoginGS_Login 
{
    public Int64 m_nAccountUnique;
    public Int64 m_nCharUnique;
    public byte[] m_bytSessionKey = new byte[17];
    public char[] m_szNickName = new char[20];
    public Int16 m_nLev;
    public int m_nExp;
    /// <summary>
    /// Country code and OS type start at zero length, while the nickname buffer above is a fixed 20
    /// chars.
    /// </summary>
    public char[] m_szCountryCode = new char [0];
    public char[] m_szOsType = new char [0];
    public Int64 m_nGamePoint;
    public Int64 m_nFenvirioUserID;
}     

public class DnResLoginGS_Login
{
    public int m_nResult;
}

public class DnResLoginTutorial 
{
    public int m_nResult;
    public int[] m_nTutorials = new int[0];
} 

public class DnReqLoginTutorialAdd 
{
    public int m_nTableID;
} 

public class DnResLoginTutorialAdd 
{
    public int m_nResult;
    public int m_nTableID;

    public Int64 m_nAddGold;
    public int m_nAddCash;
    public Int16 m_nAddStar;
    public Int16 m_nAddKey;

    public DnItemNet[] m_kAddItems = new DnItemNet[0];
}

public class DnReqLoginLoginChina 
{
    public char[] m_szTicket    = new char[0];
    public char[] m_szNickName  = new char[0];
    public int m_nGameVersion = 10000012;
    
    /// <summary>
    /// Declaring this constructor removes the implicit parameterless one, so a ticket string is
    /// required to build the request.
    /// </summary>
    public DnReqLoginLoginChina(string strTicket, string strNickName = null)
    {
        // The ticket is always converted. The nickname is converted only when non-empty, so
        // passing null or "" leaves m_szNickName as a zero-length array.
        m_szTicket = NetworkUtility.StringToChar2(strTicket, 0);
        if(!String.IsNullOrEmpty(strNickName))
        {
            m_szNickName = NetworkUtility.StringToChar2(strNickName, 0);
        }        
    }   
}
    
public class DnReqLoginAccountCheck
{
    public char[] m_szID    = new char[0];
    
    /// <summary>
    /// The only constructor requires the ID string, which replaces the zero-length default.
    /// </summary>
    public DnReqLoginAccountCheck(string strID)
    {
        m_szID = NetworkUtility.StringToChar2(strID, 0);
    }   
}

public class DnResLoginAccountCheck
{
    public int m_nResult;
    public bool m_bMake;
};

public class DnResLoginLogout 
{
    public int m_nResult;
} 

public class DnResPing 
{
    public int m_nResult;
} 

public class DnReqFenvirioAuth
{
    public byte[] FenvirioSessionToken = new byte[1000];

    public DnReqFenvirioAuth(byte[] token)
    {
        // The caller's array replaces the 1000-byte default. The sent length becomes the token's
        // length, and because only the reference is kept, later changes to the caller's array show
        // through.
        FenvirioSessionToken = token;
    }
};

public class DnResFenvirioAuth
{
    public int m_nResult;
    public byte[] DecryptJson = new byte[1000];
    public DnResFenvirioAuth()
    {
        // Replaces the 1000-byte initializer with null, so DecryptJson stays null until something
        // assigns it.
        DecryptJson  = null;
        IsAccount = false;
    }
    /// <summary>
    /// An auto-property that starts false from the constructor.
    /// </summary>
    public bool IsAccount
    {
        get; set;
    }
};

public class DnReqAuth
{
    public Int32 m_client_version;
};

public class DnResAuth
{
    public int m_nResult;
};

public class DnReqBackGround
{
    public int m_nResult;
};

public class DnReqForeGround
{
    public int m_nResult;
};

public class DnReqMonthlyReward
{
    public byte         m_nType;
};

public class DnResMonthlyReward
{
    public int          m_nResult;
    public bool         m_bIsReward;
};
