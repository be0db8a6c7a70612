using System.Collections.Generic;

/// <summary>
/// The live objects of a kind (actors, props, troops) by their unique ID, so that packets relayed
/// for an ID reach the object.
/// </summary>
public static class CSmartList<T> where T : class
{
	private static Dictionary<long, T> s_dicObject = new Dictionary<long, T>();

	public static void Add( long nUniqueID, T obj )
	{
		s_dicObject[nUniqueID] = obj;
	}

	public static void Remove( long nUniqueID )
	{
		s_dicObject.Remove( nUniqueID );
	}

	public static T FindFromUniqueID( long nUniqueID )
	{
		T obj;
		s_dicObject.TryGetValue( nUniqueID, out obj );
		return obj;
	}
}
