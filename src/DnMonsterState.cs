/// <summary>
/// The state of a monster: its row of the "monster" table (ClassID), its level and its grade.
/// </summary>
public class DnMonsterState : DnActorState
{
	// The grades, by the order of the name colours in HUD_BossMonsterGaugeUI: three tiers of a
	// plain and a named (odd) grade each, then the unique monsters.
	public enum Grade
	{
		Unique	= 6,
	}

	public Grade grade;

	public override void UpdateState()
	{
		THmonster kMonster = Singleton<DnTableMng>.Instance.GetItem<THmonster>( ClassID, false );
		if( kMonster == null )
		{
			SetMaxValues( MaxHP, MaxMP );
			return;
		}

		Name = Singleton<UIStringMng>.Instance.GetString( kMonster._Name );
		m_nAttackPower = ( kMonster._DmgMin + kMonster._DmgMax ) / 2;
		defence = kMonster._Defense;
		critical = kMonster._Critical;
		if( kMonster._MoveSpeed > 0f )
			moveSpeed = kMonster._MoveSpeed;
		if( kMonster._AtkSpdRate > 0f )
			attackActionSpeed = kMonster._AtkSpdRate;
		SetMaxValues( kMonster._HP, kMonster._MP );
	}
}
