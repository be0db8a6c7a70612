using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid that orders its children with the screen's own comparisons: customSortMethod, and
/// inverseCustomSortMethod when the grid runs the other way (inveressort). After each layout it
/// hands the children in their new order to OnSortEndNotify (the screens rename them by it).
/// </summary>
public class UIGridCustom : UIGrid
{
	public delegate int SortDelegate( Transform a, Transform b );
	public delegate void SortEndDelegate( List<Transform> sortedList );

	public SortDelegate customSortMethod;
	public SortDelegate inverseCustomSortMethod;
	public SortEndDelegate OnSortEndNotify;

	/// <summary>
	/// The children in layout order: by the custom comparison where the grid sorts or one is
	/// set, else as UIGrid orders them.
	/// </summary>
	List<Transform> _GetSortedList()
	{
		if( customSortMethod == null && inverseCustomSortMethod == null )
			return GetChildList();

		List<Transform> list = new List<Transform>();
		foreach( Transform child in transform )
		{
			if( child == null || ( hideInactive && !child.gameObject.activeSelf ) )
				continue;
			list.Add( child );
		}

		if( inveressort )
		{
			if( inverseCustomSortMethod != null )
				list.Sort( ( a, b ) => inverseCustomSortMethod( a, b ) );
			else
			{
				list.Sort( ( a, b ) => customSortMethod( a, b ) );
				list.Reverse();
			}
		}
		else if( customSortMethod != null )
			list.Sort( ( a, b ) => customSortMethod( a, b ) );
		else
		{
			list.Sort( ( a, b ) => inverseCustomSortMethod( a, b ) );
			list.Reverse();
		}
		return list;
	}

	public override void Reposition()
	{
		repositionNow = false;

		List<Transform> list = _GetSortedList();
		int x = 0;
		int y = 0;
		for( int i = 0; i < list.Count; ++i )
		{
			Transform t = list[i];
			float z = t.localPosition.z;
			if( arrangement == Arrangement.Horizontal )
				t.localPosition = new Vector3( cellWidth * x, -cellHeight * y, z );
			else
				t.localPosition = new Vector3( cellWidth * y, -cellHeight * x, z );

			if( ++x >= maxPerLine && maxPerLine > 0 )
			{
				x = 0;
				++y;
			}
		}

		if( OnSortEndNotify != null )
			OnSortEndNotify( list );
	}
}
