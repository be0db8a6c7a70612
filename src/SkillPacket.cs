/// <summary>
/// A skill that a character has learnt, as the server keeps it: its row of the "skill" table, its
/// level and the slot it is in (-1: none; 0 the default attack, 1 the tumble, 2 to 4 the skills).
/// </summary>
public class DnSkillNet
{
	public int		m_nSkillID;
	public short	m_nLevel;
	public sbyte	m_nSlotIndex = -1;
}

// Learns a skill, or raises it a level (m_bReset: back to level 1); the level's gold and item are
// paid (DnActor.CmdAddSkill).
public class DnReqCharAddSkill
{
	public long		m_nCharacterUnique;
	public int		m_nSkillID;
	public bool		m_bReset;
	public long		m_nNeedItemSerialID;
}

public class DnResCharAddSkill
{
	public int					m_nResult;
	public long					m_nCharacterUnique;
	public DnSkillNet			m_kSkill = new DnSkillNet();
	public long					m_nResultGold;
	public DnItemNetDelete[]	m_kUseItems = new DnItemNetDelete[0];
}

// Puts a learnt skill in a slot (DnActor.CmdAttachSkill).
public class DnReqCharAttachSkill
{
	public long		m_nCharacterUnique;
	public int		m_nSkillID;
	public byte		m_nSlotIndex;
}

public class DnResCharAttachSkill
{
	public int		m_nResult;
	public long		m_nCharacterUnique;
	public int		m_nSkillID;
	public byte		m_nSlotIndex;
}

// Puts a skill card (an item of the inventory) in a slot of the character's deck (DnCard.eDECK_SLOT),
// or takes it out of the deck (m_nSlot -1): DnActor.CmdEquipCard, CmdUnEquipCard. The reply holds
// the deck after it, the card of each slot (0: none).
public class DnReqCharEquipCard
{
	public long		m_nCharacterUnique;
	public long		m_nCardUniqueID;
	public sbyte	m_nSlot;
}

public class DnResCharEquipCard
{
	public int		m_nResult;
	public long		m_nCharacterUnique;
	public long		m_nCardUniqueID;
	public sbyte	m_nSlot;
	public long[]	m_nDeck = new long[(int)DnCard.eDECK_SLOT.MAX];
}
