/// <summary>
/// A skill slot of an actor (MASkillUser.GetSlot): the skill put in it, which the slot's button (or
/// the AI) casts.
/// </summary>
public class DnSkillSlot
{
	private MASkillUser m_kOwner;
	private DnSkill m_kSkill;

	public DnSkillSlot( MASkillUser kOwner )
	{
		m_kOwner = kOwner;
	}

	public void SetSkill( DnSkill kSkill )
	{
		m_kSkill = kSkill;
	}

	// The skill of the slot; unless bIgnoreMP, only when the mana fMP pays for it.
	public DnSkill GetSkill( bool bIgnoreMP, float fMP )
	{
		if( m_kSkill == null )
			return null;
		if( !bIgnoreMP && m_kSkill.MP > fMP )
			return null;
		return m_kSkill;
	}

	// Uses the skill of the slot: whether it could be used (it is ready and paid for).
	public bool Cast()
	{
		return m_kSkill != null && m_kOwner.UseSkill( m_kSkill );
	}
}
