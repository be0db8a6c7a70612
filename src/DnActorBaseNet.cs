using System.Collections.Generic;

/// <summary>
/// A character as the server sends it, the body of the Char/CHAR_INFO reply: whose it is (the
/// account's nickname), its unique id, class (DnActorState.ActorType), level and experience, and
/// the items it wears, the skills it has learnt beyond its class's first ones (with their slots)
/// and its card deck (the card of each slot, 0 for none).
/// </summary>
public class DnActorBaseNet
{
	public long			CharacterUnique;
	public byte			ClassID;
	public short		Level;
	public int			EXP;
	public char[]		m_szAccountNickname = new char[20];
	public DnItemNet[]	m_kItemNets = new DnItemNet[0];
	public DnSkillNet[]	m_kSkillNets = new DnSkillNet[0];
	public long[]		m_nCardDeck = new long[(int)DnCard.eDECK_SLOT.MAX];
	public DnRuneNet[]	m_kRuneNets = new DnRuneNet[0];

	public string AccountNickname
	{
		get { return NetworkUtility.CharToString( m_szAccountNickname ); }
	}

	// Makes the character's actor: one of the player's own characters is a DnLocalPlayerActor,
	// another player's a DnPlayerActor. bRegist puts it in the list of actors by unique ID
	// (CSmartList), bAI gives it the AI's components, bUIModel puts it on the "gui" layer for the
	// screens that show it.
	public DnActor MakeActor( EtActionBase.USE_ELENEMT eUseElement, bool bRegist = true, bool bAI = true, bool bUIModel = false )
	{
		DnActor kActor;
		if( Task<PlayerTask>.Instance != null && Task<PlayerTask>.Instance.IsMyCharacter( CharacterUnique ) )
			kActor = DnActor.Create<DnLocalPlayerActor, DnPlayerState>( ClassID, eUseElement );
		else
			kActor = DnActor.Create<DnPlayerActor, DnPlayerState>( ClassID, eUseElement );

		DnActorState kState = kActor.State;
		kState.ClassID = ClassID;
		kState.Level = Level;
		kState.Experience = EXP;
		kActor.CharNickName = AccountNickname;
		kActor.UniqueID = CharacterUnique;
		if( bRegist )
			kActor.Regist();

		foreach( DnItemNet kItemNet in m_kItemNets )
		{
			if( kItemNet == null || kItemNet.ItemID == 0 )
				continue;
			DnItem kItem = DnItem.Create( kItemNet, bRegist );
			if( kItem != null )
				kActor.PartsBody.EquipFromItem( kItem, false );
		}

		if( bAI )
		{
			kActor.gameObject.AddComponent<MAAiComponent>();
			kActor.gameObject.AddComponent<MAAiReceiver>();
		}
		kActor.Initialize();
		foreach( DnSkillNet kSkillNet in m_kSkillNets )
			kActor.SkillUser.SetSkill( kSkillNet );
		for( int i = 0; i < m_kRuneNets.Length && i < kActor.m_lstRune.Count; ++i )
			kActor.m_lstRune[i] = m_kRuneNets[i];
		if( kActor is DnPlayerActor )
			( (DnPlayerActor)kActor ).SetDeck( m_nCardDeck );
		if( bUIModel )
			SundriesFunc.ChangeLayer( kActor.gameObject, "gui" );
		return kActor;
	}

	// The items the character wears, after they changed on its actor.
	public void ResetItemNet( DnItemNet[] kItemNets )
	{
		m_kItemNets = kItemNets != null ? kItemNets : new DnItemNet[0];
	}

	// A skill of the character as the server keeps it now.
	public void ResetSkillNet( DnSkillNet kSkillNet )
	{
		List<DnSkillNet> list = new List<DnSkillNet>( m_kSkillNets );
		list.RemoveAll( s => s.m_nSkillID == kSkillNet.m_nSkillID );
		list.Add( kSkillNet );
		m_kSkillNets = list.ToArray();
	}
}
