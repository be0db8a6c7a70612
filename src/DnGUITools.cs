using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers of the screens: switching objects on and off, filling and clearing lists, and the
/// atlases that sprites name by string.
/// </summary>
public static class DnGUITools
{
	const string ATLAS_PATH = "UI_Atlas!/";

	static Dictionary<string, UIAtlas> s_dicAtlas = new Dictionary<string, UIAtlas>();

	/// <summary>
	/// Shows or hides the object (and so everything under it).
	/// </summary>
	public static void SetActive( GameObject go, bool isActive )
	{
		if( go != null )
			NGUITools.SetActive( go, isActive );
	}

	/// <summary>
	/// Shows or hides the object itself; what lies under it keeps its own state.
	/// </summary>
	public static void SetActiveSelf( GameObject go, bool bActive )
	{
		if( go != null && go.activeSelf != bActive )
			go.SetActive( bActive );
	}

	/// <summary>
	/// Whether the object is shown in the scene (it and all above it are active).
	/// </summary>
	public static bool IsActive( GameObject go )
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// Turns the widgets and colliders under the object on or off, so that it shows and takes
	/// clicks or not, while the objects themselves stay active. forceCall reaches the inactive
	/// objects under it too, so that they are right once shown; includeSelf also sets the
	/// object's own widgets and colliders, not only those of the objects under it.
	/// </summary>
	public static void SetActiveEnabled( GameObject go, bool bEnable, bool forceCall = true, bool includeSelf = false )
	{
		if( go == null )
			return;

		foreach( UIWidget widget in go.GetComponentsInChildren<UIWidget>( forceCall ) )
		{
			if( includeSelf || widget.gameObject != go )
				widget.enabled = bEnable;
		}

		foreach( Collider col in go.GetComponentsInChildren<Collider>( forceCall ) )
		{
			if( includeSelf || col.gameObject != go )
				col.enabled = bEnable;
		}
	}

	/// <summary>
	/// A copy of prefab as the last child of parent (a new empty object without a prefab), on the
	/// parent's layer; named name where one is given.
	/// </summary>
	public static GameObject AddChildItem( GameObject parent, GameObject prefab, string name = null )
	{
		if( parent == null )
			return null;

		GameObject go = NGUITools.AddChild( parent, prefab );
		if( go != null && !string.IsNullOrEmpty( name ) )
			go.name = name;
		return go;
	}

	/// <summary>
	/// Destroys every object under parent at once, so a list built right after does not count
	/// the old entries.
	/// </summary>
	public static void ClearChildren( GameObject parent )
	{
		if( parent == null )
			return;

		List<GameObject> children = new List<GameObject>();
		foreach( Transform child in parent.transform )
			children.Add( child.gameObject );

		for( int i = 0; i < children.Count; ++i )
		{
			children[i].transform.parent = null;
			Object.DestroyImmediate( children[i] );
		}
	}

	/// <summary>
	/// The atlas of that name (UI_Atlas!/name), loaded once; null for no name.
	/// </summary>
	public static UIAtlas GetUIAtlas( string strAtlasName )
	{
		if( string.IsNullOrEmpty( strAtlasName ) )
			return null;

		UIAtlas atlas;
		if( s_dicAtlas.TryGetValue( strAtlasName, out atlas ) && atlas != null )
			return atlas;

		atlas = Singleton<EtResMng>.Instance.Load<UIAtlas>( ATLAS_PATH + strAtlasName );
		if( atlas != null )
		{
			atlas.name = strAtlasName;
			s_dicAtlas[strAtlasName] = atlas;
		}
		return atlas;
	}
}
