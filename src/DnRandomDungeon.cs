using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeon being played, built from its blocks and rooms on a grid of square cells; dungeon
/// packets relayed by the server reach it once it is set up. Build lays the run's dungeon out in
/// the scene from its random dungeon row (THrandomdungeon): its rooms and blocks (views, as the room
/// and block rows name them) in one row of cells west to east, the height grid of their floors and
/// walls, and a troop of monsters at each place of the pieces where monsters come in (the stage's
/// dungeonmonster row gives the troops: the last room's is its fixed one, the others are drawn).
/// Initialize takes the run's dungeon: its row gives the cell size, the clear condition and the
/// gate, and the blocks, rooms and troops that the dungeon's scene holds are gathered. Uninitialize
/// lets them go when the run ends.
/// </summary>
public class DnRandomDungeon : Singleton<DnRandomDungeon>, IDnNetMsg
{
	// The wall names of a block or room end in the side they stand on: East, West, South, North.
	static readonly char[] s_arrEWSN = new char[] { 'E', 'S', 'W', 'N' };

	/// <summary>
	/// The squared distance (on the ground) within which a block or room stays on around the
	/// player; a room multiplies it by its size. Four cells across by default.
	/// </summary>
	public static float BlockSizeStatic = 400f;

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public bool IsInitializeDungeon { get; private set; }

	/// <summary>
	/// Whether the dungeon is cleared: the player then heads for the gate.
	/// </summary>
	public bool IsDungeonClear { get; set; }

	/// <summary>
	/// Set once the flow of the dungeon's start (its state machine) has shown the clear condition
	/// and handed the run over to the player.
	/// </summary>
	public bool bFSMFinished;

	/// <summary>
	/// The clear condition of the dungeon (a THdungeonclear row); 0 when the dungeon has none.
	/// </summary>
	public int ClearTableID { get; private set; }

	/// <summary>
	/// The hit points an orb of the dungeon gives back (THrandomdungeon._PropOrbDropValue).
	/// </summary>
	public int OrbValue { get; private set; }

	// The size of a cell in world units.
	float m_fBlockSize = 10f;
	string m_strGateObjectName = string.Empty;

	List<DnDungeonBlock> m_listBlock = new List<DnDungeonBlock>();
	List<DnDungeonRoom> m_listRoom = new List<DnDungeonRoom>();
	List<DnTroop> m_listTroop = new List<DnTroop>();

	// The pieces in the order they were laid, west to east, and the cells they take.
	List<MonoBehaviour> m_listPiece = new List<MonoBehaviour>();
	int m_nCellCount = 0;
	// The walls that hide while the player is in their piece: those toward the camera, which looks
	// north.
	static readonly List<string> s_listCameraHideWall = new List<string>( new string[] { "Wall_S" } );

	// The block the player stands in, worked out once a frame.
	int m_nWorkingFrame = -1;
	DnDungeonBlock m_kWorkingBlock;

	private DnRandomDungeon()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
	}

	/// <summary>
	/// Sets up the dungeon of the run from the dungeonset row nDungeonTableID and the pieces that the
	/// scene holds.
	/// </summary>
	public void Initialize( int nDungeonTableID )
	{
		Uninitialize();

		THdungeonset kDungeonSet = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( nDungeonTableID, false );
		THrandomdungeon kRandom = kDungeonSet != null ? Singleton<DnTableMng>.Instance.GetItem<THrandomdungeon>( kDungeonSet._RandomDungeonTableID, false ) : null;
		if( kRandom != null )
		{
			if( kRandom._BlockSize > 0 )
				m_fBlockSize = kRandom._BlockSize;
			ClearTableID = kRandom._ClearTableID;
			OrbValue = kRandom._PropOrbDropValue;
			m_strGateObjectName = kRandom._GateObjectName;
		}

		// A block stays on up to two cells away from the player.
		BlockSizeStatic = ( m_fBlockSize * 2f ) * ( m_fBlockSize * 2f );

		m_listBlock.AddRange( Object.FindObjectsOfType<DnDungeonBlock>() );
		m_listRoom.AddRange( Object.FindObjectsOfType<DnDungeonRoom>() );
		m_listTroop.AddRange( Object.FindObjectsOfType<DnTroop>() );

		IsInitializeDungeon = true;
	}

	/// <summary>
	/// Lays the dungeon of the stage nDungeonTableID out in the scene with the run's seed and sets it
	/// up (Initialize). With bTutorial its troops wait, off, for the tutorial to call them
	/// (DnTroop.tutorial_unique_id, 1 for the first).
	/// </summary>
	public void Build( int nDungeonTableID, int nSeed, bool bTutorial )
	{
		m_listPiece.Clear();
		m_nCellCount = 0;

		THdungeonset kDungeonSet = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( nDungeonTableID, false );
		THrandomdungeon kRandom = kDungeonSet != null ? Singleton<DnTableMng>.Instance.GetItem<THrandomdungeon>( kDungeonSet._RandomDungeonTableID, false ) : null;
		if( kRandom == null )
		{
			Initialize( nDungeonTableID );
			return;
		}

		EtRandom kRand = new EtRandom( nSeed );
		float fSize = kRandom._BlockSize > 0 ? kRandom._BlockSize : m_fBlockSize;
		for( int i = 0; i < kRandom._RoomCount; ++i )
		{
			PlaceRoom( Pick( kRandom._Room_List, kRandom._Room_Ratio, kRand ), fSize, false );
			int nBlocks = kRand.Range( kRandom._BlockCountMin, kRandom._BlockCountMax + 1 );
			for( int j = 0; j < nBlocks; ++j )
				PlaceBlock( Pick( kRandom._Block_I_List, kRandom._Block_I_Ratio, kRand ), fSize );
		}
		if( !string.IsNullOrEmpty( kRandom._LastRoom_List ) )
			PlaceRoom( Pick( kRandom._LastRoom_List, kRandom._LastRoom_Ratio, kRand ), fSize, true );

		Initialize( nDungeonTableID );

		// The height grid covers the row of cells: west edge at x 0, the row's middle at z 0.
		DnHeightDivision kHeight = new DnHeightDivision();
		kHeight.Initialize( new Vector3( 0f, 0f, fSize * 0.5f ), m_nCellCount * fSize, fSize, 1f, 0.3f );
		kHeight.GenerationCollisionHeightmap( 2 );

		MakeTroops( nDungeonTableID, kRand, bTutorial );
	}

	/// <summary>
	/// Lays a stage of the dragon road out: the map of its dragonroadmap row (_MapID), one room,
	/// the last, with the troop of its dungeonmonster row (_DungeonMonsterID).
	/// </summary>
	public void BuildRoad( THdragonroadstage kStage, int nSeed )
	{
		m_listPiece.Clear();
		m_nCellCount = 0;

		THdragonroadmap kMap = kStage != null ? Singleton<DnTableMng>.Instance.GetItem<THdragonroadmap>( kStage._MapID, false ) : null;
		GameObject go = kMap != null ? Place( kMap._ObjectName, 1, m_fBlockSize ) : null;
		DnDungeonRoom room = go != null ? go.GetComponent<DnDungeonRoom>() : null;
		if( room != null )
		{
			room.IsLastRoom = true;
			room.SetRoomInfo( 0, 0, 1, 1 );
			room.SetHideWallInfo( s_listCameraHideWall, 0 );
			m_listPiece.Add( room );
			m_nCellCount = 1;
		}
		Initialize( 0 );
		if( kStage == null )
			return;

		DnHeightDivision kHeight = new DnHeightDivision();
		kHeight.Initialize( new Vector3( 0f, 0f, m_fBlockSize * 0.5f ), m_nCellCount * m_fBlockSize, m_fBlockSize, 1f, 0.3f );
		kHeight.GenerationCollisionHeightmap( 2 );
		MakeTroops( kStage._DungeonMonsterID, new EtRandom( nSeed ), false );
	}

	// An ID of a ';' list drawn by the weights of its ratio list; 0 for an empty list.
	static int Pick( string szList, string szRatio, EtRandom kRand )
	{
		string[] arrID = szList.Split( ';' );
		string[] arrRatio = szRatio.Split( ';' );
		int[] ids = new int[arrID.Length];
		int[] ratios = new int[arrID.Length];
		for( int i = 0; i < arrID.Length; ++i )
		{
			int.TryParse( arrID[i], out ids[i] );
			if( i >= arrRatio.Length || !int.TryParse( arrRatio[i], out ratios[i] ) )
				ratios[i] = 1;
		}
		return ids.Length > 0 ? SundriesFunc.GetRandomValue<int, int>( ids, ratios, kRand ) : 0;
	}

	void PlaceRoom( int nRoomID, float fSize, bool bLast )
	{
		THroom kRoom = Singleton<DnTableMng>.Instance.GetItem<THroom>( nRoomID, false );
		GameObject go = kRoom != null ? Place( kRoom._ObjectName, Mathf.Max( kRoom._Width, 1 ), fSize ) : null;
		DnDungeonRoom room = go != null ? go.GetComponent<DnDungeonRoom>() : null;
		if( room == null )
			return;

		int nWidth = Mathf.Max( kRoom._Width, 1 );
		room.ClassID = nRoomID;
		room.IsLastRoom = bLast;
		room.SetRoomInfo( m_nCellCount, 0, nWidth, 1 );
		room.SetHideWallInfo( s_listCameraHideWall, 0 );
		m_listPiece.Add( room );
		m_nCellCount += nWidth;
	}

	void PlaceBlock( int nBlockID, float fSize )
	{
		THblock kBlock = Singleton<DnTableMng>.Instance.GetItem<THblock>( nBlockID, false );
		GameObject go = kBlock != null ? Place( kBlock._ObjectName, 1, fSize ) : null;
		DnDungeonBlock block = go != null ? go.GetComponent<DnDungeonBlock>() : null;
		if( block == null )
			return;

		block.ClassID = nBlockID;
		block.SetBlockInfo( m_nCellCount, 0 );
		block.SetHideWallInfo( s_listCameraHideWall, 0 );
		m_listPiece.Add( block );
		++m_nCellCount;
	}

	// A copy of the piece's view in the next nWidth cells of the row.
	GameObject Place( string szView, int nWidth, float fSize )
	{
		GameObject prefab = Singleton<EtResMng>.Instance.Load<GameObject>( szView );
		if( prefab == null )
			return null;
		GameObject go = SundriesFunc.Instantiate( prefab );
		go.transform.position = new Vector3( ( m_nCellCount + nWidth * 0.5f ) * fSize, 0f, 0f );
		return go;
	}

	// A troop at each place of the pieces where monsters come in.
	void MakeTroops( int nDungeonTableID, EtRandom kRand, bool bWait )
	{
		THdungeonmonster kMonster = Singleton<DnTableMng>.Instance.GetItem<THdungeonmonster>( nDungeonTableID, false );
		if( kMonster == null )
			return;

		int[] arrParty = { kMonster._MonPartyType1, kMonster._MonPartyType2, kMonster._MonPartyType3, kMonster._MonPartyType4, kMonster._MonPartyType5 };
		int[] arrProb = { kMonster._MonPartyProb1, kMonster._MonPartyProb2, kMonster._MonPartyProb3, kMonster._MonPartyProb4, kMonster._MonPartyProb5 };
		foreach( MonoBehaviour piece in m_listPiece )
		{
			DnEventMng kEventMng = piece.GetComponent<DnEventMng>();
			List<DnEventObject> listEvent = kEventMng != null ? kEventMng.GetEventObjects( DnEventObject.EventType.MonsterGeneration ) : null;
			if( listEvent == null )
				continue;

			DnDungeonRoom room = piece as DnDungeonRoom;
			foreach( DnEventObject kEvent in listEvent )
			{
				int nParty = room != null && room.IsLastRoom ? kMonster._FixedMonPartyType1 : SundriesFunc.GetRandomValue<int, int>( arrParty, arrProb, kRand );
				THmonsterparty kParty = Singleton<DnTableMng>.Instance.GetItem<THmonsterparty>( nParty, false );
				if( kParty == null )
					continue;

				GameObject goTroop = new GameObject( "Troop_" + kEvent.additionalName );
				goTroop.transform.position = kEvent.offset;
				DnTroop troop = goTroop.AddComponent<DnTroop>();
				AddMonsters( troop, kEvent, kParty._MonID1, kParty._Min1, kParty._Max1, kParty._Leader1, kMonster, kRand );
				AddMonsters( troop, kEvent, kParty._MonID2, kParty._Min2, kParty._Max2, kParty._Leader2, kMonster, kRand );
				AddMonsters( troop, kEvent, kParty._MonID3, kParty._Min3, kParty._Max3, kParty._Leader3, kMonster, kRand );
				AddMonsters( troop, kEvent, kParty._MonID4, kParty._Min4, kParty._Max4, kParty._Leader4, kMonster, kRand );
				AddMonsters( troop, kEvent, kParty._MonID5, kParty._Min5, kParty._Max5, kParty._Leader5, kMonster, kRand );

				if( bWait )
				{
					troop.tutorial_unique_id = m_listTroop.Count + 1;
					foreach( DnMonsterActor actor in troop.listMonster )
					{
						actor.aiReceiver.EnableAI( false, 0f );
						actor.gameObject.SetActive( false );
					}
					goTroop.SetActive( false );
				}
				m_listTroop.Add( troop );
			}
		}
	}

	void AddMonsters( DnTroop troop, DnEventObject kEvent, int nMonsterID, int nMin, int nMax, bool bLeader, THdungeonmonster kDungeonMonster, EtRandom kRand )
	{
		THmonster kRow = Singleton<DnTableMng>.Instance.GetItem<THmonster>( nMonsterID, false );
		if( kRow == null )
			return;

		DnMonsterState.Grade eGrade = kRow._IsUnique ? DnMonsterState.Grade.Unique : (DnMonsterState.Grade)( bLeader ? 1 : 0 );
		int nCount = kRand.Range( nMin, nMax + 1 );
		for( int i = 0; i < nCount; ++i )
		{
			int nLevel = Mathf.Max( kRand.Range( kDungeonMonster._MonLvlMin, kDungeonMonster._MonLvlMax + 1 ), 1 );
			DnMonsterActor actor = (DnMonsterActor)DnActor.CreateMonsterActor( nMonsterID, EtActionBase.USE_ELENEMT.Common, nLevel, eGrade );
			actor.UniqueID = DnActor.s_nUniqueCount++;
			actor.Regist();
			actor.trans.position = kEvent.GetRandomoffsetPosition();
			actor.Initialize();
			troop.listMonster.Add( actor );
		}
	}

	/// <summary>
	/// Once a frame: the pieces far from the player are off (DnDungeonBlock/Room.CheckBlockDistance).
	/// </summary>
	public void Process()
	{
		foreach( MonoBehaviour piece in m_listPiece )
		{
			IDnDungeonElement element = piece as IDnDungeonElement;
			if( element != null )
				element.CheckBlockDistance();
		}
	}

	/// <summary>
	/// Whether vPos lies within the gate of the last room (its Gate event).
	/// </summary>
	public bool IsAtGate( Vector3 vPos )
	{
		foreach( DnDungeonRoom room in m_listRoom )
		{
			if( room != null && room.IsLastRoom && room.eventMng != null && room.eventMng.IsInside( vPos, DnEventObject.EventType.Gate ) )
				return true;
		}
		return false;
	}

	/// <summary>
	/// Whether every monster of every troop has fallen (those of a tutorial's troop that waits too).
	/// </summary>
	public bool IsAllMonsterDie()
	{
		foreach( DnTroop troop in GetTroopList() )
		{
			foreach( DnMonsterActor actor in troop.listMonster )
			{
				if( actor != null && !actor.State.IsDie() )
					return false;
			}
		}
		return true;
	}

	public void Uninitialize()
	{
		if( DnHeightDivision.Instance != null )
			DnHeightDivision.Instance.Dispose();
		IsInitializeDungeon = false;
		IsDungeonClear = false;
		bFSMFinished = false;
		ClearTableID = 0;
		OrbValue = 0;
		m_strGateObjectName = string.Empty;
		m_listBlock.Clear();
		m_listRoom.Clear();
		m_listTroop.Clear();
		m_kWorkingBlock = null;
		m_nWorkingFrame = -1;
	}

	/// <summary>
	/// The troops of the dungeon.
	/// </summary>
	public List<DnTroop> GetTroopList()
	{
		m_listTroop.RemoveAll( troop => troop == null );
		return m_listTroop;
	}

	/// <summary>
	/// Where the gate out of the dungeon stands: the gate object of the random dungeon row. With no
	/// gate, the middle of the last room, else where the player stands.
	/// </summary>
	public Vector3 GetCloseGatePosition()
	{
		if( !string.IsNullOrEmpty( m_strGateObjectName ) )
		{
			GameObject gate = GameObject.Find( m_strGateObjectName );
			if( gate != null )
				return gate.transform.position;
		}

		foreach( DnDungeonRoom room in m_listRoom )
		{
			if( room != null && room.IsLastRoom )
				return room.transform.position;
		}

		return DnActor.s_LocalActor != null ? DnActor.s_LocalActor.trans.position : Vector3.zero;
	}

	/// <summary>
	/// Whether the block of cell (x, y) is the one the player stands in.
	/// </summary>
	public bool IsWorkingBlock( int x, int y )
	{
		DnDungeonBlock block = GetWorkingBlock();
		if( block == null )
			return false;

		IVector2 pos = block.GetBlockPos();
		return pos.x == x && pos.y == y;
	}

	/// <summary>
	/// Whether the player is in the last room of the dungeon, where its boss waits.
	/// </summary>
	public bool IsInLastRoom()
	{
		if( DnActor.s_LocalActor == null )
			return false;

		Vector3 vPlayer = DnActor.s_LocalActor.trans.position;
		foreach( DnDungeonRoom room in m_listRoom )
		{
			if( room == null || !room.IsLastRoom || !room.gameObject.activeInHierarchy )
				continue;

			IVector2 size = room.GetRoomSize();
			Vector3 vRoom = room.transform.position;
			if( Mathf.Abs( vPlayer.x - vRoom.x ) <= size.x * m_fBlockSize * 0.5f &&
				Mathf.Abs( vPlayer.z - vRoom.z ) <= size.y * m_fBlockSize * 0.5f )
				return true;
		}
		return false;
	}

	// The block whose cell holds the player: the nearest one within half a cell on the ground.
	DnDungeonBlock GetWorkingBlock()
	{
		if( m_nWorkingFrame == Time.frameCount )
			return m_kWorkingBlock;

		m_nWorkingFrame = Time.frameCount;
		m_kWorkingBlock = null;
		if( DnActor.s_LocalActor == null )
			return null;

		Vector3 vPlayer = DnActor.s_LocalActor.trans.position;
		float fHalf = m_fBlockSize * 0.5f;
		float fNear = float.MaxValue;
		foreach( DnDungeonBlock block in m_listBlock )
		{
			if( block == null )
				continue;

			Vector3 vBlock = block.trans.position;
			float fX = Mathf.Abs( vPlayer.x - vBlock.x );
			float fZ = Mathf.Abs( vPlayer.z - vBlock.z );
			if( fX > fHalf || fZ > fHalf )
				continue;

			float fSqr = fX * fX + fZ * fZ;
			if( fSqr < fNear )
			{
				fNear = fSqr;
				m_kWorkingBlock = block;
			}
		}
		return m_kWorkingBlock;
	}

	/// <summary>
	/// The wall names of a piece that is turned by nAngle degrees (a multiple of 90, clockwise seen
	/// from above) and, when bFlip, mirrored east to west first: each name's last letter, its side,
	/// turns with the piece, so "Wall_N" of a piece turned by 90 is "Wall_E". A name that does not
	/// end in a side is kept.
	/// </summary>
	public static List<string> RotationEWSN( List<string> listWallName, int nAngle, bool bFlip )
	{
		List<string> listResult = new List<string>();
		if( listWallName == null )
			return listResult;

		int nStep = ( ( nAngle / 90 ) % 4 + 4 ) % 4;
		foreach( string strName in listWallName )
		{
			if( string.IsNullOrEmpty( strName ) )
				continue;

			char cSide = strName[strName.Length - 1];
			int nSide = System.Array.IndexOf( s_arrEWSN, cSide );
			if( nSide < 0 )
			{
				listResult.Add( strName );
				continue;
			}

			// Mirroring swaps east and west and keeps south and north.
			if( bFlip && ( cSide == 'E' || cSide == 'W' ) )
				nSide = ( nSide + 2 ) % 4;

			nSide = ( nSide + nStep ) % 4;
			listResult.Add( strName.Substring( 0, strName.Length - 1 ) + s_arrEWSN[nSide] );
		}
		return listResult;
	}

	/// <summary>
	/// Shows or hides the walls of a piece by their names (the children of the piece's object).
	/// </summary>
	public static void VisibleEWSNWall( GameObject goElement, List<string> listWallName, bool bVisible )
	{
		if( goElement == null || listWallName == null )
			return;

		foreach( string strName in listWallName )
		{
			GameObject goWall = SundriesFunc.FindChildObject( goElement, strName );
			if( goWall != null )
				goWall.SetActive( bVisible );
		}
	}
}
