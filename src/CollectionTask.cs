using System.Collections.Generic;

/// <summary>
/// The task of the monster collection: what the player has collected of each monster (the
/// Collection/MONSTER reply at login), the collection rewards (Collection/MONSTER_REWARD) and the
/// buffs that the mastered collections give. A change is told to the screens by the messenger
/// event "Refresh Monster Collection".
/// </summary>
public class CollectionTask : Task<CollectionTask>, IDnNetMsg, IDnNetMsgWorker
{
	public enum eCOLLECTION_STATE
	{
		NONE,		// not collected
		NEW,		// collected, none counted yet at its level
		COLLECTING,
		MASTER,		// the level's mastery is reached
	}

	/// <summary>
	/// One monster's collection: its row of the monster book at the level reached (RESOURCE), the
	/// count towards that level's mastery and whether the level's reward was taken.
	/// </summary>
	public class MonsterCollection
	{
		public THmonsterbook RESOURCE;
		public int m_nCount;
		public bool m_bGetReward;
		public int m_nMasteryBuffID;

		public MonsterCollection( CollectionNet kNet )
		{
			Set( kNet );
		}

		public void Set( CollectionNet kNet )
		{
			RESOURCE = Singleton<DnTableMng>.Instance.GetItem<THmonsterbook>( kNet.m_nCollectionID, false );
			m_nCount = kNet.m_nCount;
			m_bGetReward = kNet.m_bGetReward;
			m_nMasteryBuffID = kNet.m_nMasteryBuffID;
		}

		public eCOLLECTION_STATE GetCollectionState()
		{
			if( RESOURCE == null )
				return eCOLLECTION_STATE.NONE;
			if( m_nCount >= RESOURCE._Mastery )
				return eCOLLECTION_STATE.MASTER;
			return m_nCount > 0 ? eCOLLECTION_STATE.COLLECTING : eCOLLECTION_STATE.NEW;
		}

		// The share of the level's mastery counted, 0 to 1.
		public float GetMasteryValue()
		{
			if( RESOURCE == null || RESOURCE._Mastery <= 0 )
				return 1.0f;
			return UnityEngine.Mathf.Clamp01( m_nCount / (float)RESOURCE._Mastery );
		}
	}

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	// By monster ID.
	private Dictionary<int, MonsterCollection> m_dicCollection = new Dictionary<int, MonsterCollection>();

	public CollectionTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		base.Initialize();
		m_dicCollection.Clear();
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	public MonsterCollection GetMonsterCollections( int nMonsterID )
	{
		MonsterCollection kCollection;
		m_dicCollection.TryGetValue( nMonsterID, out kCollection );
		return kCollection;
	}

	// Whether the book row gives anything for its mastery.
	public static bool HasReward( THmonsterbook kResource )
	{
		if( kResource == null )
			return false;
		return 0 < kResource._Gold || 0 < kResource._Cash || 0 < kResource._ItemID || 0 < kResource._TreasureClassID || 0 < kResource._DungeonID;
	}

	// Whether the monster's collection is mastered at its level and the reward is still to take.
	public bool CanMonsterCollectionReward( int nMonsterID )
	{
		MonsterCollection kCollection = GetMonsterCollections( nMonsterID );
		return kCollection != null && kCollection.GetCollectionState() == eCOLLECTION_STATE.MASTER && !kCollection.m_bGetReward && HasReward( kCollection.RESOURCE );
	}

	/// <summary>
	/// How many rewards wait to be taken in the theme group (-1: in all).
	/// </summary>
	public int NeedMonsterCollectionGetRewardCount( int nThemeGroupID )
	{
		int nCount = 0;
		foreach( MonsterCollection kCollection in m_dicCollection.Values )
		{
			if( kCollection.RESOURCE == null )
				continue;
			if( nThemeGroupID != -1 && kCollection.RESOURCE._ThemeGroupID != nThemeGroupID )
				continue;
			if( CanMonsterCollectionReward( kCollection.RESOURCE._MonsterID ) )
				++nCount;
		}
		return nCount;
	}

	/// <summary>
	/// The book rows whose buffs (state results) the player has: the mastery buff row a collection
	/// names, or the row of a mastered level whose reward was taken.
	/// </summary>
	public List<THmonsterbook> GetMonsterCollectionBuffResource()
	{
		List<THmonsterbook> list = new List<THmonsterbook>();
		foreach( MonsterCollection kCollection in m_dicCollection.Values )
		{
			THmonsterbook kBuff = null;
			if( kCollection.m_nMasteryBuffID > 0 )
				kBuff = Singleton<DnTableMng>.Instance.GetItem<THmonsterbook>( kCollection.m_nMasteryBuffID, false );
			else if( kCollection.m_bGetReward && kCollection.GetCollectionState() == eCOLLECTION_STATE.MASTER )
				kBuff = kCollection.RESOURCE;

			if( kBuff != null && 0 < kBuff._StateResultID )
				list.Add( kBuff );
		}
		return list;
	}

	private void SetCollection( CollectionNet kNet )
	{
		if( kNet == null )
			return;

		MonsterCollection kCollection;
		if( m_dicCollection.TryGetValue( kNet.m_nMonsterID, out kCollection ) )
			kCollection.Set( kNet );
		else
			m_dicCollection.Add( kNet.m_nMonsterID, new MonsterCollection( kNet ) );
	}

	[DnRPC_Collection(DnProtocol.eSubCommand_Collection.MONSTER)]
	void OnResCollectionMonster( DnResCollectionMonster kResponse )
	{
		UnityEngine.Debug.Log( string.Format( "[COLLECTION MONSTER] RESULT : {0}/{1}", kResponse.m_nResult, kResponse.m_kCollections.Length ) );
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		m_dicCollection.Clear();
		foreach( CollectionNet kNet in kResponse.m_kCollections )
			SetCollection( kNet );

		EtMessenger.Broadcast( "Refresh Monster Collection", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Collection(DnProtocol.eSubCommand_Collection.MONSTER_REWARD)]
	void OnResCollectionMonsterReward( DnResCollectionMonsterReward kResponse )
	{
		UnityEngine.Debug.Log( string.Format( "[COLLECTION MONSTER_REWARD] RESULT : {0}", kResponse.m_nResult ) );
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", kResponse.m_nResult ) );
			return;
		}

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );

		List<DnItem> listItem = new List<DnItem>();
		foreach( DnItemNet kNet in kResponse.m_kResultItems )
		{
			if( kInventory.SetItem( kNet ) )
			{
				DnItem kItem = kInventory.GetFindItemUniqueID( kNet.SerialID );
				if( kItem != null )
					listItem.Add( kItem );
			}
		}

		SetCollection( kResponse.m_kCollectionNet );

		if( listItem.Count > 0 )
		{
			GetItemUI kGetItem = MonoSingleton<UIManager>.instance.OpenUI( UIList.GetItemUI ) as GetItemUI;
			if( kGetItem != null )
				kGetItem.Set( listItem );
		}

		EtMessenger.Broadcast( "Refresh Monster Collection", MessengerMode.DONT_REQUIRE_LISTENER );
	}
}
