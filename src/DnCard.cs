using System.Text;

/// <summary>
/// A skill card of the inventory: its row of the "skillcard" table (kind, grade, picture) and the
/// skill it gives (name, icon, group, descriptions and, at the card's level, the character level it
/// needs). A card is put in the deck of a player's actor (DnPlayerActor.GetSlotCard): three slots
/// for each kind.
/// </summary>
public class DnCard
{
	// The deck slots: the active cards from MIN, the passive ones from PASSIVE_1 and the
	// exploration ones from ADVENTURE_1, three each.
	public enum eDECK_SLOT
	{
		MIN			= 0,
		PASSIVE_1	= 3,
		ADVENTURE_1	= 6,
		MAX			= 9,
	}

	public long uniqueID;
	// 1 active, 2 passive, 3 exploration.
	public int type;
	public int grade;
	public int level;
	public string image1 = string.Empty;
	public string cardName = string.Empty;
	public int classId;
	public int skillType;
	public int skillGroupID;
	public int skillLevelLimit;
	public string skillName = string.Empty;
	public string skillDesc = string.Empty;
	public string skillOptionDesc = string.Empty;
	public string skill_IconImg = string.Empty;
	public bool bEquip;

	// The card nCardID ("skillcard" row) at nLevel, as the inventory holds it under nUniqueID.
	public DnCard( long nUniqueID, int nCardID, int nLevel )
	{
		uniqueID = nUniqueID;
		level = nLevel;

		THskillcard kCard = Singleton<DnTableMng>.Instance.GetItem<THskillcard>( nCardID, false );
		if( kCard == null )
			return;
		type = kCard._Type;
		grade = kCard._Grade;
		image1 = kCard._Image1;
		cardName = Singleton<UIStringMng>.Instance.GetString( kCard._Name );

		THskill kSkill = Singleton<DnTableMng>.Instance.GetItem<THskill>( kCard._SkillID, false );
		if( kSkill != null )
		{
			classId = kSkill._NeedJobClass;
			skillType = kSkill._Type;
			skillGroupID = kSkill._SkillGroupID;
			skillName = Singleton<UIStringMng>.Instance.GetString( kSkill._Name );
			skillDesc = Singleton<UIStringMng>.Instance.GetString( kSkill._Description );
			skill_IconImg = kSkill._IconName;
		}

		THskilllevel kLevel = DnSkill.FindLevelTable( kCard._SkillID, nLevel );
		if( kLevel == null )
			return;
		skillLevelLimit = kLevel._LevelLimit;
		StringBuilder kOption = new StringBuilder();
		foreach( int nStateResult in new int[] { kLevel._StateResultID1, kLevel._StateResultID2, kLevel._StateResultID3 } )
		{
			THstateresult kResult = Singleton<DnTableMng>.Instance.GetItem<THstateresult>( nStateResult, false );
			if( kResult == null )
				continue;
			if( kOption.Length > 0 )
				kOption.Append( "\n" );
			kOption.Append( DnStateEffect.MakeEffectString( kResult._Effect, (DnStateEffect.ValueType)kResult._EffectValueType, (int)kResult._EffectValue1 ) );
		}
		skillOptionDesc = kOption.ToString();
	}
}
