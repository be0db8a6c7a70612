using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A building of the village, known by its unique number, that packets relayed by the server
/// reach. A house (DnHouseBase, a row of the "house" table) may have nourish structures
/// (DnNourishBase, rows of the "nourish" table whose _ParentStructureID is the house's class):
/// the fields and mines where the workers grow elements. VillageTask builds the structures of
/// the village shown from the server's structure info.
/// </summary>
public class DnStructureBase : MonoBehaviour, IDnNetMsg
{
	public enum StructureType
	{
		House,
		Nourish,
	}

	// The kind of a house (THhouse._HouseType, THnourish._HouseType); None is 0, the others are
	// guesses in the order of their names.
	public enum HouseType
	{
		None = 0,
		CharacterControlRoom,
		Farm,
		GachaStore,
		JobCenter,
		PostBox,
		Smith,
	}

	// Which of a house's tab lists FarmBaseUI shows.
	public enum TabGroupType
	{
		Deco,
		Farm,
		Function,
	}

	// The models of a structure are named by level, from 0 to this.
	protected const int MAX_LEVEL = 8;

	private static Dictionary<int, DnStructureBase> s_dicStructure = new Dictionary<int, DnStructureBase>();
	private static List<DnStructureBase> s_listStructure = new List<DnStructureBase>();

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public int Unique { get; private set; }

	public StructureType Type { get; protected set; }

	// The row of the structure's table ("house" or "nourish").
	public int ClassID { get; protected set; }

	public HouseType houseType { get; protected set; }

	// 0 while the structure is not built yet.
	public byte level;

	// The nourish structures that belong to this house.
	public List<DnNourishBase> NourishChild = new List<DnNourishBase>();

	// The action the structure plays now (CmdAction).
	public string CurrentAction { get; private set; }

	protected GameObject m_goModel;

	protected virtual void Awake()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		CurrentAction = "Idle";
		s_listStructure.Add( this );
	}

	protected virtual void OnDestroy()
	{
		DnStructureBase found;
		if( s_dicStructure.TryGetValue( Unique, out found ) && found == this )
			s_dicStructure.Remove( Unique );
		s_listStructure.Remove( this );
	}

	public void SetUnique( int nUnique )
	{
		s_dicStructure.Remove( Unique );
		Unique = nUnique;
		s_dicStructure[nUnique] = this;
	}

	public static DnStructureBase Find( int nUnique )
	{
		DnStructureBase found;
		s_dicStructure.TryGetValue( nUnique, out found );
		return found;
	}

	/// <summary>
	/// The first structure of the village of the type and house type given; nClassID -1 takes any
	/// row of the table, another value only that row.
	/// </summary>
	public static DnStructureBase Find( StructureType eType, HouseType eHouseType, int nClassID = -1 )
	{
		foreach( DnStructureBase structure in s_listStructure )
		{
			if( structure == null || structure.Type != eType || structure.houseType != eHouseType )
				continue;
			if( nClassID != -1 && structure.ClassID != nClassID )
				continue;
			return structure;
		}
		return null;
	}

	// Every structure of the village.
	public static List<DnStructureBase> GetStructures()
	{
		s_listStructure.RemoveAll( structure => structure == null );
		return new List<DnStructureBase>( s_listStructure );
	}

	/// <summary>
	/// Takes the structure's row, level and unique from the server's info and puts up the model of
	/// its level.
	/// </summary>
	public virtual void Setup( DnResVillageStructureInfo.StructureNet kNet )
	{
		SetUnique( (int)kNet.m_nStructureUnique );
		ClassID = kNet.m_nClassID;
		SetLevel( kNet.m_nLevel );
	}

	public virtual void SetLevel( byte nLevel )
	{
		level = nLevel;
		LoadModel( GetObjectName( nLevel ) );
	}

	// The model of a level; the rows name one for each level.
	protected virtual string GetObjectName( int nLevel )
	{
		return string.Empty;
	}

	protected void LoadModel( string szObjectName )
	{
		if( m_goModel != null )
			Object.DestroyImmediate( m_goModel );

		GameObject goPrefab = string.IsNullOrEmpty( szObjectName ) ? null : Singleton<EtResMng>.Instance.Load<GameObject>( szObjectName );
		m_goModel = goPrefab != null ? SundriesFunc.Instantiate( goPrefab ) : new GameObject( "Model" );
		m_goModel.transform.parent = transform;
		m_goModel.transform.localPosition = Vector3.zero;
		m_goModel.transform.localRotation = Quaternion.identity;

		// The drag and drop of the farm and the paint find the structure by its collider.
		if( GetComponent<Collider>() == null )
			gameObject.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// Plays an action of the structure ("Idle", "DragReaction"...) on its model.
	/// </summary>
	public virtual void CmdAction( string szAction )
	{
		CurrentAction = szAction;
		if( m_goModel == null )
			return;
		Animation animation = m_goModel.GetComponentInChildren<Animation>();
		if( animation != null )
			animation.Play( szAction );
	}

	/// <summary>
	/// A touch on the structure (its collider): a built house opens the farm panel on its function
	/// tabs.
	/// </summary>
	protected virtual void OnClick()
	{
		if( FarmBaseUI.Instance != null && 0 < level && Type == StructureType.House )
			FarmBaseUI.Instance.OpenUI( this );
	}

	/// <summary>
	/// The house this structure is or belongs to: the house itself, or the house of a nourish.
	/// </summary>
	public virtual DnHouseBase GetBaseHouse()
	{
		return this as DnHouseBase;
	}

	// The value of the field prefix + index of a table row, as _ObjectName0 to _ObjectName8.
	protected static string GetIndexedString( ITableHeader kRow, string szPrefix, int nIndex )
	{
		if( kRow == null )
			return string.Empty;
		System.Reflection.FieldInfo field = kRow.GetType().GetField( szPrefix + nIndex );
		if( field == null )
			return string.Empty;
		object value = field.GetValue( kRow );
		return value != null ? value.ToString() : string.Empty;
	}
}
