using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the copies made of effect prefabs: Instantiate hands out a copy of the prefab that has
/// been switched off again before making a new one.
/// </summary>
public class ObjectPoolMng : Singleton<ObjectPoolMng>
{
	private Dictionary<GameObject, List<GameObject>> m_dicPool = new Dictionary<GameObject, List<GameObject>>();

	private ObjectPoolMng()
	{
	}

	public GameObject Instantiate( GameObject goPrefab )
	{
		List<GameObject> list;
		if( !m_dicPool.TryGetValue( goPrefab, out list ) )
		{
			list = new List<GameObject>();
			m_dicPool.Add( goPrefab, list );
		}
		list.RemoveAll( go => go == null );

		foreach( GameObject go in list )
		{
			if( !go.activeSelf )
			{
				go.SetActive( true );
				return go;
			}
		}

		GameObject copy = SundriesFunc.Instantiate( goPrefab );
		list.Add( copy );
		return copy;
	}

	// Destroys every pooled copy.
	public void ClearPool()
	{
		foreach( List<GameObject> list in m_dicPool.Values )
		{
			foreach( GameObject go in list )
			{
				if( go != null )
					GameObject.Destroy( go );
			}
		}
		m_dicPool.Clear();
	}

	// bDestroy destroys the copies; otherwise they are switched off, ready to be handed out again.
	public void ResetPools( bool bDestroy )
	{
		if( bDestroy )
		{
			ClearPool();
			return;
		}
		foreach( List<GameObject> list in m_dicPool.Values )
		{
			foreach( GameObject go in list )
			{
				if( go != null )
					go.SetActive( false );
			}
		}
	}
}
