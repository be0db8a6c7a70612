using System.Collections.Generic;

/// <summary>
/// The player's account: its characters (the slot uniques of the login reply and the information
/// CHAR_INFO brings for each), the current character, the team level and what it opens, the VIP
/// grade and the inventory.
/// </summary>
public class PlayerTask : Task<PlayerTask>
{
	public DnInventory Inventory = new DnInventory();
	// The account's characters whose information has arrived, in slot order.
	public List<DnActorBaseNet> listCharacters = new List<DnActorBaseNet>();
	public List<int> AvatarFocusList = new List<int>();

	public long CurrentCharacterUnique { get; set; }
	public string NickName { get; set; }
	public int VIPPoint { get; set; }
	public int VIPGrade { get; set; }
	public short TeamLevel { get; set; }
	public short TeamExp { get; set; }
	public bool IsOpenPVP { get; set; }
	public bool IsOpenAlterDungeon { get; set; }
	public int CanMakeCharacterCount { get; set; }
	public int MaxPartyCount { get; set; }

	// The character uniques by slot (0 for an empty slot), with their nicknames and avatars.
	private long[] m_nCharacterUniques = new long[0];
	private string[] m_szCharNicks = new string[0];
	private int[] m_nAvatarIDs = new int[0];

	public PlayerTask()
	{
		Instance = this;
	}

	public override void Initialize()
	{
		Inventory = new DnInventory();
		listCharacters.Clear();
		AvatarFocusList.Clear();
		m_nCharacterUniques = new long[0];
		m_szCharNicks = new string[0];
		m_nAvatarIDs = new int[0];
		CurrentCharacterUnique = 0;
		NickName = string.Empty;
		VIPPoint = 0;
		VIPGrade = 0;
		TeamLevel = 0;
		TeamExp = 0;
	}

	public int CreateCharacterCount
	{
		get
		{
			int nCount = 0;
			foreach( long nUnique in m_nCharacterUniques )
			{
				if( nUnique != 0 )
					++nCount;
			}
			return nCount;
		}
	}

	// Whether the information of every character of the account has arrived.
	public bool IsMyCharacterLoadAll
	{
		get
		{
			foreach( long nUnique in m_nCharacterUniques )
			{
				if( nUnique != 0 && GetActorBaseNet( nUnique ) == null )
					return false;
			}
			return true;
		}
	}

	public void SetCharacterUniques( long[] nUniques, DnCharNick[] kNicks, int[] nAvatarIDs )
	{
		m_nCharacterUniques = (long[])nUniques.Clone();
		m_szCharNicks = new string[kNicks.Length];
		for( int i = 0; i < kNicks.Length; ++i )
			m_szCharNicks[i] = NetworkUtility.CharToString( kNicks[i].m_szCharNickName );
		m_nAvatarIDs = (int[])nAvatarIDs.Clone();
	}

	// Puts the character list in slot order again. The information that has arrived is kept with
	// bKeepLoaded; otherwise it is dropped, to be asked for again.
	public void LobbyCharacterListInit( bool bKeepLoaded )
	{
		List<DnActorBaseNet> list = new List<DnActorBaseNet>();
		if( bKeepLoaded )
		{
			foreach( long nUnique in m_nCharacterUniques )
			{
				DnActorBaseNet kActor = GetActorBaseNet( nUnique );
				if( kActor != null )
					list.Add( kActor );
			}
		}
		listCharacters = list;
	}

	public void SetHeroBookFocusInfo( int[] nFocus )
	{
		AvatarFocusList.Clear();
		AvatarFocusList.AddRange( nFocus );
	}

	// Asks the server for every character of the account whose information has not arrived.
	public void RequestAllCharacterInfo()
	{
		long nAccountUnique = Singleton<PmNetworkManager>.Instance.AccountUnique;
		foreach( long nUnique in m_nCharacterUniques )
		{
			if( nUnique == 0 || GetActorBaseNet( nUnique ) != null )
				continue;
			DnReqCharInfo kRequest = new DnReqCharInfo( nAccountUnique, nUnique );
			Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.CHAR_INFO, kRequest );
		}
	}

	// A CHAR_INFO reply about one of the account's characters.
	public void ParseMyCharacterInfo( PacketHelper kPacketHelper )
	{
		DnActorBaseNet kActor = kPacketHelper.GetPacket<DnActorBaseNet>();
		if( System.Array.IndexOf( m_nCharacterUniques, kActor.CharacterUnique ) < 0 )
			return;
		int nIndex = listCharacters.FindIndex( c => c.CharacterUnique == kActor.CharacterUnique );
		if( nIndex >= 0 )
			listCharacters[nIndex] = kActor;
		else
			listCharacters.Add( kActor );
		LobbyCharacterListInit( true );
	}

	public DnActorBaseNet GetActorBaseNet( long nCharacterUnique )
	{
		return listCharacters.Find( c => c.CharacterUnique == nCharacterUnique );
	}

	public DnActorBaseNet GetCurrentActorBaseNet()
	{
		return GetActorBaseNet( CurrentCharacterUnique );
	}
}
