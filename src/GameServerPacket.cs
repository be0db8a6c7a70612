/*
 * Defines village, dungeon, chat, whisper and channel message classes plus the player and dungeon
 * summaries they carry. Text travels as char arrays: constructors that take strings convert them
 * with NetworkUtility.StringToChar2, using 20 for names and 128 for message text, and
 * DnResGameServerWhisper converts back through read-only properties. SimplePlayerInfoNet,
 * SimpleDungeonPlayerInfoNet and SimpleDungeonInfoNet implement ICloneable. The two player clones
 * keep their own name buffer filled through NetworkUtility.SafeCopy, while the dungeon clone
 * copies its party array but shares the player objects in it.
 */
using System;
using System.Timers;
using UnityEngine;

public class DnReqGOCommand
{
    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    public char[] m_szParam = new char[] { };
}

public class DnResGOCommand
{
    public int m_nResult;
}

public class DnReqGameServerVillage
{
    public long m_nAccountUnique;
    public long m_nCurrentCharacterUnique;
}

public class DnResGameServerVillage
{
    public SimplePlayerInfoNet[] m_kPlayerInfos = new SimplePlayerInfoNet[0];
}

public class DnResGameServerOutVillage
{
    public long m_nOutCharacterUnique;
}

public class DnReqGameServerDungeon
{
    public int m_nDungeonUnique;
    public long m_nCharacterUnique;
}

public class DnResGameServerDungeon
{
    public long m_nCharacterUnique;
}

public class SimplePlayerInfoNet : ICloneable
{
    public long m_nAccountUnique;
    public long m_nCharacterUnique;
    /// <summary>
    /// Allocated at 20 chars; the three-argument constructor swaps in the caller's array, while
    /// Clone depends on a new instance still having this buffer of its own.
    /// </summary>
    public char[] m_szNickName = new char[20];

    /// <summary>
    /// Needed by Clone, and kept explicitly because declaring the three-argument constructor
    /// removes the implicit parameterless one.
    /// </summary>
    public SimplePlayerInfoNet() { }
    public SimplePlayerInfoNet(long nAccountUnique, long nCharacterUnique, char[] szNickName)
    {
        m_nAccountUnique = nAccountUnique;
        m_nCharacterUnique = nCharacterUnique;
        // Stores the caller's array itself, so later edits to that array show through this
        // instance, and its length is not checked against 20.
        m_szNickName = szNickName;
    }

    public object Clone()
    {
        SimplePlayerInfoNet clone = new SimplePlayerInfoNet();
        clone.m_nAccountUnique = m_nAccountUnique;
        clone.m_nCharacterUnique = m_nCharacterUnique;
        // The clone's field keeps pointing at its own freshly allocated 20-char array, because
        // SafeCopy receives only the reference and cannot reassign the field; the two objects
        // therefore never share a name array.
        NetworkUtility.SafeCopy(m_szNickName, clone.m_szNickName);
        return clone;
    }
}

public class SimpleDungeonPlayerInfoNet : ICloneable
{
    public long m_nAccountUnique;
    public long m_nCharacterUnique;
    public byte m_nCharacterClassID;
    public byte m_nCharacterLevel;
    public char[] m_szNickName = new char[20];
    /// <summary>
    /// Starts true, unlike the bool default of false.
    /// </summary>
    public bool m_bIsParty = true;

    /// <summary>
    /// Copies all six fields, giving the nickname the same separate-buffer treatment as
    /// SimplePlayerInfoNet.Clone.
    /// </summary>
    public object Clone()
    {
        SimpleDungeonPlayerInfoNet clone = new SimpleDungeonPlayerInfoNet();
        clone.m_nAccountUnique = m_nAccountUnique;
        clone.m_nCharacterUnique = m_nCharacterUnique;
        NetworkUtility.SafeCopy(m_szNickName, clone.m_szNickName);
        clone.m_nCharacterClassID = m_nCharacterClassID;
        clone.m_nCharacterLevel = m_nCharacterLevel;
        clone.m_bIsParty = m_bIsParty;
        return clone;
    }
}

public class DnReqGameServerMakeDungeon
{
    public int m_nDungeonTableID;
    public int m_nDungeonUnique;
    public int m_nRandomSeed;
    public long m_nPartyMasterUnique;
    public int m_nPartyMasterHighestLevel;

    public byte m_nLev;
    public int m_nExp;
    public long m_nGamePoint;

    /// <summary>
    /// Empty rather than null until party entries are assigned.
    /// </summary>
    public SimpleDungeonPlayerInfoNet[] m_kPartyInfo = new SimpleDungeonPlayerInfoNet[0];
}

public class DnResGameServerOutDungeon
{
    public long m_nOutCharacterUnique;
    public long m_nSuperPeer;
}

public class DnResGameServerChat
{
    public long m_nSenderAccountUnique;
    public char[] m_szSenderNickName = new char[] { };
    public char[] m_szChat = new char[] { };

    /// <summary>
    /// Only constructor, so new DnResGameServerChat() without arguments does not compile.
    /// </summary>
    public DnResGameServerChat(long nSenderAccountUnique, string strNickName, string strChat)
    {
        m_nSenderAccountUnique = nSenderAccountUnique;
        m_szSenderNickName = NetworkUtility.StringToChar2(strNickName, 20);
        m_szChat = NetworkUtility.StringToChar2(strChat, 128);
    }
}

public class DnResGameServerChangeSuperPeer
{
    public long m_nAccountUnique;
}

public class SimpleDungeonInfoNet : ICloneable
{
    public int m_nDungeonTableID;
    public int m_nDungeonUnique;
    public int m_nRandomSeed;
    public long m_nPartyMasterUnique;
    public int m_nDungeonStartTime;
    public int m_nPartyMasterHighestLevel;
    /// <summary>
    /// Three slots that start as null, so readers must allow empty party slots; Clone copies the
    /// slots as they are, nulls included.
    /// </summary>
    public SimpleDungeonPlayerInfoNet[] m_kPartyInfo = new SimpleDungeonPlayerInfoNet[3] { null, null, null };

    /// <summary>
    /// m_kPartyInfo is a shallow array copy: the new array holds the same player objects.
    /// m_nDungeonStartTime is copied along with the other values.
    /// </summary>
    public object Clone()
    {
        // Calling Clone on m_kPartyInfo throws NullReferenceException if that field has been set
        // to null.
        return new SimpleDungeonInfoNet()
        {
            m_nDungeonTableID = m_nDungeonTableID,
            m_nDungeonUnique = m_nDungeonUnique,
            m_nRandomSeed = m_nRandomSeed,
            m_nPartyMasterUnique = m_nPartyMasterUnique,
            m_nDungeonStartTime = m_nDungeonStartTime,
            m_kPartyInfo = (SimpleDungeonPlayerInfoNet[])m_kPartyInfo.Clone(),
            m_nPartyMasterHighestLevel = m_nPartyMasterHighestLevel
        };
    }
}

public class DnReqGameServerDungeonJoinList
{
    public long m_nAccountUnique;
}

public class DnResGameServerDungeonJoinList
{
    public SimpleDungeonInfoNet[] m_kList = new SimpleDungeonInfoNet[0];
}

public class DnResGameserverCharacterList
{
    /// <summary>
    /// Always three entries on a fresh instance, each 0 until filled.
    /// </summary>
    public long[] m_nCharacterList = new long[3] { 0,0,0 };
}

public class DnReqGameServerDungeonJoinCount
{
    public long m_nAccountUnique;
}

public class DnResGameServerDungeonJoinCount
{
    public int m_nJoinCount;
}

public class DnReqGameServerMoveChatChannel
{
    public int m_nRequestChatChannel;
}

public class DnResGameServerMoveChatChannel
{
    /// <summary>
    /// All three are negative, so none of them can equal a zero-or-positive channel number; nothing
    /// shown ties them to a particular field.
    /// </summary>
    public const int BUSY_CHANNEL = -3;
    public const int INVALID_CHANNEL = -2;
    public const int CHANNEL_FULL = -1;

    public bool m_bChangeChatServer;
    public short m_nServerPort;
    public int m_nMaxChannel;

    public int m_nResponseChatChannel;
    /// <summary>
    /// Empty char array by default, not null.
    /// </summary>
    public char[] m_szServerIP = new char[] { };
}

public class DnReqGameServerWhisper
{
    public char[] m_szReceiverNickName = new char[] { };
    public char[] m_szChat = new char[] { };

    /// <summary>
    /// Only constructor: receiver name converts with length 20 and the chat text with 128.
    /// </summary>
    public DnReqGameServerWhisper(string strReceiverNickName, string strChat)
    {
        m_szReceiverNickName = NetworkUtility.StringToChar2(strReceiverNickName, 20);
        m_szChat = NetworkUtility.StringToChar2(strChat, 128);
    }
}

public class DnResGameServerWhisper
{
    public long m_nSenderAccountUnique;
    public char[] m_szSenderNickName = new char[] { };
    public char[] m_szChat = new char[] { };

    /// <summary>
    /// Stores both arrays by reference with no conversion or length check, unlike the string
    /// overload below.
    /// </summary>
    public DnResGameServerWhisper(long nAccountID, char[] szSenderNickName, char[] szChat)
    {
        m_nSenderAccountUnique = nAccountID;
        m_szSenderNickName = szSenderNickName;
        m_szChat = szChat;
    }

    public DnResGameServerWhisper(long nAccountID, string strSenderNickName, string strChat)
    {
        m_nSenderAccountUnique = nAccountID;
        m_szSenderNickName = NetworkUtility.StringToChar2(strSenderNickName,20);
        m_szChat = NetworkUtility.StringToChar2(strChat, 128);
    }
    /// <summary>
    /// Rebuilds the string from the char array on each read without caching, so a changed
    /// m_szSenderNickName shows up on the next read.
    /// </summary>
    public string SenderNickName 
    {
        get { return NetworkUtility.CharToString( m_szSenderNickName ); }
    }

    /// <summary>
    /// Converted on every access in the same way as SenderNickName.
    /// </summary>
    public string Chat 
    {
        get { return NetworkUtility.CharToString( m_szChat ); }
    }
};

public class DnReqSendWhisper
{
	public long 	m_nAccountUnique;
	public char[]	m_szSenderName = new char[] {};
	public char[]	m_szReceiverName = new char[] {};
	public char[]	m_szMessage = new char[] {};

    /// <summary>
    /// Both names convert with length 20 and the message with 128; the account ID is stored as
    /// given.
    /// </summary>
    public DnReqSendWhisper(long nAccountID, string strSenderNickName, string strReceiverNickName, string strChat)
	{
		m_nAccountUnique = nAccountID;
		m_szSenderName = NetworkUtility.StringToChar2(strSenderNickName,20);
		m_szReceiverName = NetworkUtility.StringToChar2(strReceiverNickName,20);
		m_szMessage = NetworkUtility.StringToChar2(strChat,128);
	}
};

public class DnResSendWhisper
{
	public int		m_nResult;

	/// <summary>
	/// Only constructor, so each instance must be created with a result value.
	/// </summary>
	public DnResSendWhisper(int nResult)
	{
		m_nResult = nResult;
	}
};

public class DnReqChatBlock
{
	public long	m_nAccountUniqueID;
	public int	m_nChatBlockEndDate;
};

public class DnCharInfo
{
	public long		m_nAccountUniqueID;
	public char[]	m_szCharNickName = new char[] {};
};

public class DnReqCurrentChannelUserCnt
{
	public long		m_nAccountUnique;
};

public class DnResCurrentChannelUserCnt
{
	public int			m_nCurrentChannelUserCnt;
	/// <summary>
	/// Held separately from m_nCurrentChannelUserCnt; nothing here keeps that count equal to this
	/// array's length.
	/// </summary>
	public DnCharInfo[]	m_kCharInfos = new DnCharInfo[] {};
};
