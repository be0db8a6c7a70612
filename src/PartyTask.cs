using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of the party the player forms for a dungeon: the party members (the master first,
/// then the friends or own characters who fight beside it) and the relay members (own characters
/// who take over when the one in front falls). The party screen (DnPartyCreate) fills it, the run
/// is made with it, and the end of the run lets the friends go.
/// </summary>
public class PartyTask : Task<PartyTask>
{
	// The relay has two places.
	public const int MAX_RELAY_COUNT = 2;

	public class PartyMemberInfo
	{
		public long mAccountUnique;
		public long mCharacterUnique;
		public DnActor mActor;
	}

	List<PartyMemberInfo> m_listParty = new List<PartyMemberInfo>();
	List<PartyMemberInfo> m_listRelay = new List<PartyMemberInfo>();

	public PartyTask()
	{
		Instance = this;
	}

	public override void Initialize()
	{
		m_listParty.Clear();
		m_listRelay.Clear();
	}

	/// <summary>
	/// Adds a member to the party (bParty) or to the relay; the master (bMaster) goes first in the
	/// party. A character that is there already is not added again.
	/// </summary>
	public void AddPartyMember( long nAccountUnique, long nCharacterUnique, DnActor kActor, bool bParty, bool bMaster = false )
	{
		if( IsPartyMember( nAccountUnique, nCharacterUnique, true ) || IsPartyMember( nAccountUnique, nCharacterUnique, false ) )
			return;

		PartyMemberInfo info = new PartyMemberInfo();
		info.mAccountUnique = nAccountUnique;
		info.mCharacterUnique = nCharacterUnique;
		info.mActor = kActor;
		if( bMaster )
			m_listParty.Insert( 0, info );
		else
			( bParty ? m_listParty : m_listRelay ).Add( info );
	}

	/// <summary>
	/// Takes the character out of the party and the relay; false when it is in neither.
	/// </summary>
	public bool RemovePartyMember( long nAccountUnique, long nCharacterUnique )
	{
		int nCount = m_listParty.RemoveAll( info => info.mAccountUnique == nAccountUnique && info.mCharacterUnique == nCharacterUnique );
		nCount += m_listRelay.RemoveAll( info => info.mAccountUnique == nAccountUnique && info.mCharacterUnique == nCharacterUnique );
		return nCount > 0;
	}

	/// <summary>
	/// Empties the party and the relay.
	/// </summary>
	public void ClearParty()
	{
		m_listParty.Clear();
		m_listRelay.Clear();
	}

	/// <summary>
	/// Whether the character of the account is in the party (bParty) or in the relay.
	/// </summary>
	public bool IsPartyMember( long nAccountUnique, long nCharacterUnique, bool bParty = true )
	{
		foreach( PartyMemberInfo info in ( bParty ? m_listParty : m_listRelay ) )
		{
			if( info.mAccountUnique == nAccountUnique && info.mCharacterUnique == nCharacterUnique )
				return true;
		}
		return false;
	}

	/// <summary>
	/// The members of the party (bParty, the master counted) or of the relay.
	/// </summary>
	public int GetPartyMemeberCount( bool bParty )
	{
		return bParty ? m_listParty.Count : m_listRelay.Count;
	}

	/// <summary>
	/// The places of the party, the master's counted: one more than the party slots that the stage
	/// stars open.
	/// </summary>
	public int GetMaxPartyCount()
	{
		int nStar = Task<DungeonTask>.IsValid() ? Task<DungeonTask>.Instance.GetTotalClearRankCount() : 0;
		return GrowUp.GetMaxValueFromRank( GrowupType.Party, nStar ) + 1;
	}

	public bool IsPartyFull()
	{
		return GetPartyMemeberCount( true ) >= GetMaxPartyCount();
	}

	public bool IsRelayFull()
	{
		return GetPartyMemeberCount( false ) >= MAX_RELAY_COUNT;
	}

	/// <summary>
	/// The party, the master first.
	/// </summary>
	public List<PartyMemberInfo> GetPartyMemberInfoList()
	{
		return m_listParty;
	}

	/// <summary>
	/// The party and then the relay, the master first.
	/// </summary>
	public List<PartyMemberInfo> GetTotalPartyMemberInfoList()
	{
		List<PartyMemberInfo> list = new List<PartyMemberInfo>( m_listParty );
		list.AddRange( m_listRelay );
		return list;
	}

	/// <summary>
	/// The party of the run as the server makes the dungeon with it.
	/// </summary>
	public DnReqSystemMakeDungeon.SimplPartyInfo[] GetSimplePartyInfos()
	{
		List<DnReqSystemMakeDungeon.SimplPartyInfo> list = new List<DnReqSystemMakeDungeon.SimplPartyInfo>();
		foreach( PartyMemberInfo info in m_listParty )
			list.Add( MakeSimpleInfo( info, true ) );
		foreach( PartyMemberInfo info in m_listRelay )
			list.Add( MakeSimpleInfo( info, false ) );
		return list.ToArray();
	}

	static DnReqSystemMakeDungeon.SimplPartyInfo MakeSimpleInfo( PartyMemberInfo info, bool bParty )
	{
		DnReqSystemMakeDungeon.SimplPartyInfo kInfo = new DnReqSystemMakeDungeon.SimplPartyInfo();
		kInfo.m_nAccountUnique = info.mAccountUnique;
		kInfo.m_nCharacterUnique = info.mCharacterUnique;
		kInfo.m_bIsParty = bParty;
		return kInfo;
	}

	/// <summary>
	/// Lets the friends of the run go as it ends: the members of other accounts leave the party
	/// and their actors, made for the run, are taken away. The player's own characters stay.
	/// </summary>
	public void ClearPartyFriend()
	{
		long nMyAccount = Singleton<PmNetworkManager>.Instance.AccountUnique;
		foreach( PartyMemberInfo info in GetTotalPartyMemberInfoList() )
		{
			if( info.mAccountUnique == nMyAccount )
				continue;
			if( info.mActor != null )
				Object.Destroy( info.mActor.gameObject );
		}

		m_listParty.RemoveAll( info => info.mAccountUnique != nMyAccount );
		m_listRelay.RemoveAll( info => info.mAccountUnique != nMyAccount );
	}
}
