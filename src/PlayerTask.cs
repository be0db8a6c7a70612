using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's account: its characters (the slot uniques of the login reply and the information
/// CHAR_INFO brings for each), the current character, the team level and what it opens, the VIP
/// grade and the inventory.
/// </summary>
public class PlayerTask : Task<PlayerTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public DnInventory Inventory = new DnInventory();
	// The account's characters whose information has arrived, in slot order.
	public List<DnActorBaseNet> listCharacters = new List<DnActorBaseNet>();
	public List<int> AvatarFocusList = new List<int>();
	// The avatars the account has unsealed, with their level (1 until an upgrade tells another).
	public Dictionary<int, int> UnSealAvatars = new Dictionary<int, int>();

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
	// The battle power of all the player's characters, and its value before the last change.
	public int battlePoint;
	public int prevBattlePoint;

	// The character uniques by slot (0 for an empty slot), with their nicknames and avatars.
	private long[] m_nCharacterUniques = new long[0];
	private string[] m_szCharNicks = new string[0];
	private int[] m_nAvatarIDs = new int[0];
	// The characters whose new skills the player has looked at.
	private HashSet<long> m_setNewSkillChecked = new HashSet<long>();

	public PlayerTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	public override void Initialize()
	{
		Inventory = new DnInventory();
		listCharacters.Clear();
		AvatarFocusList.Clear();
		UnSealAvatars.Clear();
		m_nCharacterUniques = new long[0];
		m_szCharNicks = new string[0];
		m_nAvatarIDs = new int[0];
		CurrentCharacterUnique = 0;
		NickName = string.Empty;
		VIPPoint = 0;
		VIPGrade = 0;
		TeamLevel = 0;
		TeamExp = 0;
		battlePoint = 0;
		prevBattlePoint = 0;
		m_setNewSkillChecked.Clear();
	}

	// The uniques of the account's characters, in slot order.
	public List<long> charList
	{
		get
		{
			List<long> list = new List<long>();
			foreach( long nUnique in m_nCharacterUniques )
			{
				if( nUnique != 0 )
					list.Add( nUnique );
			}
			return list;
		}
	}

	public bool IsMyCharacter( long nCharacterUnique )
	{
		return nCharacterUnique != 0 && System.Array.IndexOf( m_nCharacterUniques, nCharacterUnique ) >= 0;
	}

	// The character's number in the list (1 for the first); 0 when it is not the player's.
	public int GetCharIndex( long nCharacterUnique )
	{
		return listCharacters.FindIndex( c => c.CharacterUnique == nCharacterUnique ) + 1;
	}

	// Forgets a deleted character; the current character moves on with the lobby.
	public void DeleteCharacterUnique( long nCharacterUnique )
	{
		int nSlot = System.Array.IndexOf( m_nCharacterUniques, nCharacterUnique );
		if( nSlot >= 0 )
		{
			m_nCharacterUniques[nSlot] = 0;
			if( nSlot < m_szCharNicks.Length )
				m_szCharNicks[nSlot] = string.Empty;
			if( nSlot < m_nAvatarIDs.Length )
				m_nAvatarIDs[nSlot] = 0;
		}
		listCharacters.RemoveAll( c => c.CharacterUnique == nCharacterUnique );
		if( CurrentCharacterUnique == nCharacterUnique )
			CurrentCharacterUnique = 0;
	}

	// Makes the actor the one the player controls: the current character, which the character gauge
	// (HUD_CharInfoUI) shows from the next frame.
	public void ChangeLocalActor( DnActor kActor )
	{
		DnActor.s_LocalActor = kActor;
		CurrentCharacterUnique = kActor.UniqueID;
		if( HUD_CharInfoUI._IS_INSTANCED )
			HUD_CharInfoUI.Instance.InvalidCharInfo();
	}

	// Puts the actors of the player's characters back on their places, in list order.
	public void ResetPosAllMyCharacter( Vector3[] vPositions )
	{
		for( int i = 0; i < listCharacters.Count && i < vPositions.Length; ++i )
		{
			DnActor kActor = CSmartList<DnActor>.FindFromUniqueID( listCharacters[i].CharacterUnique );
			if( kActor != null )
				kActor.trans.localPosition = vPositions[i];
		}
	}

	// Writes an actor's level and experience back into its character information; without an
	// actor, the one the player controls.
	public void ResetCurrentActorBase( DnActor kActor = null )
	{
		if( kActor == null )
			kActor = DnActor.s_LocalActor;
		if( kActor == null )
			return;
		DnActorBaseNet kBase = GetActorBaseNet( kActor.UniqueID );
		if( kBase != null )
		{
			kBase.Level = (short)kActor.State.Level;
			kBase.EXP = kActor.State.Experience;
		}
	}

	// Adds up the battle power of the player's characters; the former total stays in
	// prevBattlePoint.
	public void SetMyAllBattlePoint()
	{
		prevBattlePoint = battlePoint;
		int nTotal = 0;
		foreach( DnActorBaseNet kBase in listCharacters )
		{
			DnActor kActor = CSmartList<DnActor>.FindFromUniqueID( kBase.CharacterUnique );
			if( kActor != null )
				nTotal += kActor.BattlePoint;
		}
		battlePoint = nTotal;
	}

	public int GetBattlePoint()
	{
		return battlePoint;
	}

	// The player has looked at the current character's new skills.
	public void TurnOnNewSkillChecked()
	{
		m_setNewSkillChecked.Add( CurrentCharacterUnique );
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

	// The avatar the character wears (0 for none), as the login reply and the avatar replies tell.
	public int GetAvatarID( long nCharacterUnique )
	{
		int nSlot = System.Array.IndexOf( m_nCharacterUniques, nCharacterUnique );
		return nSlot >= 0 && nSlot < m_nAvatarIDs.Length ? m_nAvatarIDs[nSlot] : 0;
	}

	public void SetAvatarID( long nCharacterUnique, int nAvatarID )
	{
		int nSlot = System.Array.IndexOf( m_nCharacterUniques, nCharacterUnique );
		if( nSlot >= 0 && nSlot < m_nAvatarIDs.Length )
			m_nAvatarIDs[nSlot] = nAvatarID;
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
		SetMyCharacterInfo( kPacketHelper.GetPacket<DnActorBaseNet>() );
	}

	// Keeps the information of one of the player's characters (another's is ignored), in slot
	// order.
	private void SetMyCharacterInfo( DnActorBaseNet kActor )
	{
		if( !IsMyCharacter( kActor.CharacterUnique ) )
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

	// A character's information outside the login scene (where LoginTask reads it): one of the
	// player's own updates the list; another player's goes to the screen that asked for it.
	[DnRPC_Char( DnProtocol.eSubCommand_Char.CHAR_INFO )]
	private void OnResCharInfo( PacketHelper kPacketHelper )
	{
		if( DnMainFrame.sceneType == DnMainFrame.SceneType.login )
			return;
		DnActorBaseNet kActor = kPacketHelper.GetPacket<DnActorBaseNet>();
		SetMyCharacterInfo( kActor );
		EtMessenger<DnActorBaseNet>.Broadcast( "CHAR_INFO", kActor, MessengerMode.DONT_REQUIRE_LISTENER );
		// The dungeon party's screens (the party and its character picker) listen while they are
		// shown: the character they asked for joins the party or is shown.
		EtMessenger<DnActorBaseNet>.Broadcast( "Add Party Member", kActor, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR )]
	private void OnResChangeCurrentChar( DnResCharChangeCurrentChar kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;
		CurrentCharacterUnique = kResponse.m_nCharacterUnique;
		DnActor kActor = CSmartList<DnActor>.FindFromUniqueID( kResponse.m_nCharacterUnique );
		// A change asked for from the character screen (its arrows and quick slots) moves the
		// screen's preview from the old character to the new one.
		bool bCharInfo = kActor != null && CharInfoUI._IS_INSTANCED && CharInfoUI.Instance.m_bOpen && CharInfoUI.Instance.mChangeChar;
		if( bCharInfo )
			CharInfoUI.Instance.ChangeCharPreTask();
		if( kActor != null )
			ChangeLocalActor( kActor );
		EtMessenger.Broadcast( "ResetLocalCharInfoUI", MessengerMode.DONT_REQUIRE_LISTENER );
		if( bCharInfo )
			CharInfoUI.Instance.ChangeCharNextTask();
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.DELETE )]
	private void OnResCharDelete( DnResCharDelete kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;
		if( LobbyCharInfo._IS_INSTANCED )
			LobbyCharInfo.Instance.ResCharDelete( kResponse.m_nCharacterUnique );
		else
			DeleteCharacterUnique( kResponse.m_nCharacterUnique );
	}

	// A new character takes the first free slot and becomes the current one; its information is
	// asked for at once.
	[DnRPC_Char( DnProtocol.eSubCommand_Char.SECOND_CREATE_CHAR )]
	private void OnResSecondCreateChar( DnResCharSecondCreateChar kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), kResponse.m_nResult.ToString() );
			return;
		}
		int nSlot = System.Array.IndexOf( m_nCharacterUniques, 0L );
		if( nSlot < 0 )
		{
			System.Array.Resize( ref m_nCharacterUniques, m_nCharacterUniques.Length + 1 );
			nSlot = m_nCharacterUniques.Length - 1;
		}
		m_nCharacterUniques[nSlot] = kResponse.m_nCharacterUnique;
		CurrentCharacterUnique = kResponse.m_nCharacterUnique;
		Inventory.SetCash( Inventory.ChargeCash, kResponse.m_nResultCash - Inventory.ChargeCash );
		RequestAllCharacterInfo();
	}
}
