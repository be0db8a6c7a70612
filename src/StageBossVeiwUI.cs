using UnityEngine;

/// <summary>
/// The model of a stage's boss, shown over the boss stage's button on the world map. One boss is
/// shown at a time: showing another takes the last one away.
/// </summary>
public class StageBossVeiwUI : MonoBehaviour
{
	private static StageBossVeiwUI m_Instance = null;

	public static StageBossVeiwUI Instance
	{
		get { return m_Instance; }
	}

	// Where the model stands above the button, and its size on the screen.
	public Vector3 bossOffset = new Vector3( 0f, 40f, -50f );
	public float bossScale = 40f;

	DnActor m_kBoss;

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		DestroyBoss();
		if( m_Instance == this )
			m_Instance = null;
	}

	/// <summary>
	/// Shows the boss of a stage over its button: the first monster of the stage's list
	/// (THdungeonset._MonsterID, split at ';') that the monster table holds.
	/// </summary>
	public void CreateBossMonster( Transform parent, string[] monsterIDs )
	{
		DestroyBoss();
		if( parent == null || monsterIDs == null )
			return;

		foreach( string strID in monsterIDs )
		{
			int nMonsterID;
			if( !int.TryParse( strID, out nMonsterID ) )
				continue;
			if( Singleton<DnTableMng>.Instance.GetItem<THmonster>( nMonsterID, false ) == null )
				continue;

			m_kBoss = DnActor.CreateMonsterActor( nMonsterID, EtActionBase.USE_ELENEMT.Village, 1, DnMonsterState.Grade.Unique );
			if( m_kBoss == null )
				return;

			Transform trans = m_kBoss.gameObject.transform;
			trans.parent = parent;
			trans.localPosition = bossOffset;
			// Turned to face the camera, as the other model views do.
			trans.localRotation = Quaternion.Euler( 0f, 180f, 0f );
			trans.localScale = new Vector3( bossScale, bossScale, bossScale );
			SundriesFunc.ChangeLayer( m_kBoss.gameObject, "gui" );
			return;
		}
	}

	void DestroyBoss()
	{
		if( m_kBoss != null )
			Destroy( m_kBoss.gameObject );
		m_kBoss = null;
	}
}
