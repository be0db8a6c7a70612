using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A building of the village, known by its unique number, that packets relayed by the server
/// reach.
/// </summary>
public class DnStructureBase : MonoBehaviour, IDnNetMsg
{
	private static Dictionary<int, DnStructureBase> s_dicStructure = new Dictionary<int, DnStructureBase>();

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public int Unique { get; private set; }

	protected virtual void Awake()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
	}

	protected virtual void OnDestroy()
	{
		DnStructureBase found;
		if( s_dicStructure.TryGetValue( Unique, out found ) && found == this )
			s_dicStructure.Remove( Unique );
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
}
