using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state of a player character: its class (ClassID, 1 to 4) and level, its values from the
/// "playerlevel" table and from what it wears, and its experience. The rows of "playerlevel" come in
/// one block per class, in class order, each block running from level 1 up; _Experience of a row is
/// the experience that reaches its level.
/// </summary>
public class DnPlayerState : DnActorState
{
	public override ActorType actorType
	{
		get { return (ActorType)ClassID; }
	}

	// The level 1 rows of "playerlevel" by class, read once from the table loaded.
	private static EtTable s_kLevelTable;
	private static List<int> s_listLevelID = new List<int>();

	// The TableID of the class's level 1 row in "playerlevel"; the row of level n is this plus n - 1.
	// 0 when the table has no block for the class.
	public static int GetPlayerLevelID( ActorType eType )
	{
		EtTable kTable = Singleton<DnTableMng>.Instance.GetTable( "playerlevel" );
		if( kTable == null )
			return 0;

		if( kTable != s_kLevelTable )
		{
			s_kLevelTable = kTable;
			s_listLevelID.Clear();
			ITableHeader[] rows = kTable.GetItemList();
			System.Array.Sort( rows, ( a, b ) => a.TableID.CompareTo( b.TableID ) );
			foreach( ITableHeader row in rows )
			{
				THplayerlevel kLevel = row as THplayerlevel;
				if( kLevel != null && kLevel._Level == 1 )
					s_listLevelID.Add( kLevel.TableID );
			}
		}
		int nIndex = (int)eType - 1;
		return nIndex >= 0 && nIndex < s_listLevelID.Count ? s_listLevelID[nIndex] : 0;
	}

	private static THplayerlevel GetLevelTable( ActorType eType, int nLevel )
	{
		int nLevelID = GetPlayerLevelID( eType );
		if( nLevelID == 0 )
			return null;
		// Past the class's last level the row is the next class's: its _Level tells.
		THplayerlevel kLevel = Singleton<DnTableMng>.Instance.GetItem<THplayerlevel>( nLevelID + nLevel - 1, false );
		return kLevel != null && kLevel._Level == nLevel ? kLevel : null;
	}

	// How far the experience has come from this level to the next, from 0 to 1.
	public float GetExpRate()
	{
		THplayerlevel kCurrent = GetLevelTable( actorType, Level );
		THplayerlevel kNext = GetLevelTable( actorType, Level + 1 );
		if( kCurrent == null || kNext == null || kNext._Experience <= kCurrent._Experience )
			return 0f;
		return Mathf.Clamp01( (float)( Experience - kCurrent._Experience ) / ( kNext._Experience - kCurrent._Experience ) );
	}

	// Adds experience; with bLevelUp the level rises past every threshold that it reaches, which
	// the level-up notice tells for the player's own character.
	public void UpdateExp( int nAddExp, bool bLevelUp )
	{
		Experience += nAddExp;
		if( !bLevelUp )
			return;

		int nLevel = Level;
		for( THplayerlevel kNext = GetLevelTable( actorType, nLevel + 1 ); kNext != null && Experience >= kNext._Experience; kNext = GetLevelTable( actorType, nLevel + 1 ) )
			++nLevel;
		if( nLevel == Level )
			return;
		Level = nLevel;
		UpdateState();

		// The player's own character tells of its new level.
		if( GetComponent<DnActor>() == DnActor.s_LocalActor && LevelUPAlarmUI.Instance != null )
			LevelUPAlarmUI.Instance.Open( Level );
	}

	public override void UpdateState()
	{
		int nMaxHP = 0;
		int nMaxMP = 0;
		int nAttack = 0;
		int nDefence = 0;
		int nCritical = 0;

		THplayerlevel kLevel = GetLevelTable( actorType, Level );
		if( kLevel != null )
		{
			nMaxHP = kLevel._MaxHP;
			nMaxMP = kLevel._MaxMP;
			nAttack = kLevel._AttackPower;
			nDefence = kLevel._DefencePower;
			nCritical = kLevel._Critical;
		}

		MAPartsBody kPartsBody = GetComponent<MAPartsBody>();
		if( kPartsBody != null )
		{
			foreach( DnItem kItem in kPartsBody.GetEquipItemList() )
			{
				nAttack += kItem.attackValue;
				nDefence += kItem.defenceValue;
			}
		}

		Name = DnGameAttribute.ActorType2String( actorType );
		m_nAttackPower = nAttack;
		defence = nDefence;
		critical = nCritical;
		SetMaxValues( nMaxHP, nMaxMP );
	}
}
