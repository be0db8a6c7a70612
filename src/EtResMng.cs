using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's resources. A path may name its bundle with a mark after the first folder
/// ("Particle@/...", "UI_Font!/..."); the mark is dropped and the rest is loaded from Resources.
/// What is loaded with needCache is kept and handed out again until Uninitialize.
/// </summary>
public class EtResMng : Singleton<EtResMng>
{
	private Dictionary<string, Object> m_dicCache = new Dictionary<string, Object>();

	private EtResMng()
	{
	}

	public T Load<T>( string szPath, bool needCache = true ) where T : Object
	{
		string key = typeof(T).Name + ":" + szPath;
		Object cached;
		if( m_dicCache.TryGetValue( key, out cached ) && cached != null )
			return (T)cached;

		T res = Resources.Load<T>( szPath.Replace( "@/", "/" ).Replace( "!/", "/" ) );
		if( res == null )
			Debug.LogWarning( "EtResMng.Load : not found " + szPath );
		else if( needCache )
			m_dicCache[key] = res;
		return res;
	}

	public void Uninitialize()
	{
		m_dicCache.Clear();
	}
}
