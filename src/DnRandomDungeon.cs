using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeon being played, built from its blocks and rooms on a grid of square cells; dungeon
/// packets relayed by the server reach it once it is set up. Initialize takes the run's dungeon:
/// its random dungeon row (THrandomdungeon) gives the cell size, the clear condition and the gate,
/// and the blocks, rooms and troops that the dungeon's scene holds are gathered. Uninitialize lets
/// them go when the run ends.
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

	// The size of a cell in world units.
	float m_fBlockSize = 10f;
	string m_strGateObjectName = string.Empty;

	List<DnDungeonBlock> m_listBlock = new List<DnDungeonBlock>();
	List<DnDungeonRoom> m_listRoom = new List<DnDungeonRoom>();
	List<DnTroop> m_listTroop = new List<DnTroop>();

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
			m_strGateObjectName = kRandom._GateObjectName;
		}

		// A block stays on up to two cells away from the player.
		BlockSizeStatic = ( m_fBlockSize * 2f ) * ( m_fBlockSize * 2f );

		m_listBlock.AddRange( Object.FindObjectsOfType<DnDungeonBlock>() );
		m_listRoom.AddRange( Object.FindObjectsOfType<DnDungeonRoom>() );
		m_listTroop.AddRange( Object.FindObjectsOfType<DnTroop>() );

		IsInitializeDungeon = true;
	}

	public void Uninitialize()
	{
		IsInitializeDungeon = false;
		IsDungeonClear = false;
		bFSMFinished = false;
		ClearTableID = 0;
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
