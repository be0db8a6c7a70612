using UnityEngine;

/// <summary>
/// A player character: a DnActor with a class (DnPlayerState), the AI values of the "playerai"
/// table, the virtual attack button that the AI holds down, and the card deck.
/// </summary>
public class DnPlayerActor : DnActor
{
	// Degrees that a pixel of dragging turns the character.
	private const float ROTATE_PER_PIXEL = 0.5f;

	// When the actor was last hit (Time.time).
	public float lastHitTime = -100f;
	// While set, the default attack (slot 0) is cast again whenever no skill plays.
	public bool pushVirtualButton;

	private DnCard[] m_kDeck = new DnCard[(int)DnCard.eDECK_SLOT.MAX];
	private long[] m_nDeckCardID = new long[(int)DnCard.eDECK_SLOT.MAX];

	// The AI values of the actor's class (the "playerai" row of its ClassID, else the first row).
	public THplayerai AITableData
	{
		get
		{
			THplayerai kTable = null;
			if( State != null )
				kTable = Singleton<DnTableMng>.Instance.GetItem<THplayerai>( State.ClassID, false );
			if( kTable == null )
				kTable = Singleton<DnTableMng>.Instance.GetItem<THplayerai>( 1, false );
			return kTable;
		}
	}

	protected virtual void Update()
	{
		if( !pushVirtualButton || SkillUser == null || State == null || State.IsDie() )
			return;
		if( SkillUser.IsUsingSkill() )
			return;
		DnSkillSlot kSlot = SkillUser.GetSlot( 0 );
		if( kSlot != null )
			kSlot.Cast();
	}

	public override bool OnDamage( MGHitObject.HitResult hitResult, bool bCheckTeam, int nHitIndex )
	{
		if( !base.OnDamage( hitResult, bCheckTeam, nHitIndex ) )
			return false;
		lastHitTime = Time.time;
		return true;
	}

	// Turns the character by a drag on the screen.
	public void Rotate( Vector2 vDelta )
	{
		trans.localRotation = Quaternion.Euler( 0f, -ROTATE_PER_PIXEL * vDelta.x, 0f ) * trans.localRotation;
	}

	// The number of the character's resting place in the lobby ("01" for the first of the
	// characters other than the current one), which names its resting actions (Rest_01_Select).
	public string GetRestSlotString()
	{
		int nSlot = 0;
		foreach( DnActorBaseNet kBase in Task<PlayerTask>.Instance.listCharacters )
		{
			if( kBase.CharacterUnique == Task<PlayerTask>.Instance.CurrentCharacterUnique )
				continue;
			++nSlot;
			if( kBase.CharacterUnique == UniqueID )
				break;
		}
		return string.Format( "{0:00}", nSlot );
	}

	// The card of the deck slot: the inventory's card that the server put there.
	public DnCard GetSlotCard( DnCard.eDECK_SLOT eSlot )
	{
		int nSlot = (int)eSlot;
		if( nSlot < 0 || nSlot >= m_kDeck.Length )
			return null;
		if( m_kDeck[nSlot] == null && m_nDeckCardID[nSlot] != 0 )
		{
			// The inventory may come after the character: its card is found when it is asked for.
			m_kDeck[nSlot] = Task<PlayerTask>.Instance.Inventory.GetSkillCardList().Find( c => c.uniqueID == m_nDeckCardID[nSlot] );
			if( m_kDeck[nSlot] != null )
				m_kDeck[nSlot].bEquip = true;
		}
		return m_kDeck[nSlot];
	}

	// The deck as the server keeps it: the card (its inventory unique ID) of each slot, 0 for none.
	public void SetDeck( long[] nCardIDs )
	{
		for( int i = 0; i < m_kDeck.Length; ++i )
		{
			if( m_kDeck[i] != null )
				m_kDeck[i].bEquip = false;
			m_kDeck[i] = null;
			m_nDeckCardID[i] = nCardIDs != null && i < nCardIDs.Length ? nCardIDs[i] : 0;
		}
		for( int i = 0; i < m_kDeck.Length; ++i )
			GetSlotCard( (DnCard.eDECK_SLOT)i );
	}

	// Takes the card out of the deck.
	public bool RemoveCardSlot( DnCard kCard )
	{
		for( int i = 0; i < m_kDeck.Length; ++i )
		{
			if( m_kDeck[i] != kCard )
				continue;
			m_kDeck[i] = null;
			kCard.bEquip = false;
			return true;
		}
		return false;
	}
}
