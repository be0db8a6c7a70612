using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game: creates the first scene's frame object, runs the player
/// loop, creates each scene's frame object when the game loads a scene, and delivers the player's
/// input (clicks, drags, typing, keys) the way the engine and NGUI would.
/// </summary>
public class GameHost
{
	public const string FirstScene = "TitleScene";

	// Scene name to the class of the frame object the scene holds.
	static readonly Dictionary<string, Type> s_SceneFrames = new Dictionary<string, Type>
	{
		{ "TitleScene", typeof(DnTitleFrame) },
		{ "LoginScene", typeof(DnLoginFrame) },
		{ "NetworkFailedScene", typeof(DnNetworkCheckFrame) },
		{ "CharCreateScene", typeof(DnCharCreateFrame) },
		{ "VillageScene", typeof(DnVillageFrame) },
		{ "IslandScene", typeof(DnIslandFrame) },
		{ "DungeonScene", typeof(DnDungeonFrame) },
		{ DnDungeonFrame.TUTORIAL_SCENE, typeof(DnDungeonFrame) },
		{ "PvPScene", typeof(DnPvPFrame) },
		{ DnDungeonFrame.ROAD_SCENE, typeof(DnDungeonFrame) },
		{ DnAltarOfDragonFrame.ALTAR_SCENE, typeof(DnAltarOfDragonFrame) },
	};

	public bool HasQuit
	{
		get { return EngineLoop.HasQuit; }
	}

	public void Boot()
	{
		EngineLoop.LevelLoaded = CreateSceneFrame;
		Application.LoadLevel( FirstScene );
		EngineLoop.Step();
	}

	static void CreateSceneFrame( string sceneName )
	{
		Type frame;
		if( !s_SceneFrames.TryGetValue( sceneName, out frame ) )
		{
			UnityEngine.Debug.LogWarning( "Host: no frame for scene " + sceneName );
			return;
		}
		new GameObject( frame.Name.Substring( 2 ) ).AddComponent( frame );
	}

	public void Step( int frames = 1 )
	{
		for( int i = 0; i < frames && !EngineLoop.HasQuit; ++i )
			EngineLoop.Step();
	}

	// An active object by its path of names from a root ("A/B/C"), or by the end of its path
	// ("B/C") when only one object's path ends so. Where active siblings share a name, each is
	// named "Name#N" (the Nth of them, from 1), as Show prints it; a path without the "#N" still
	// names the first object whose path it is, or the only active one whose path ends so.
	public static GameObject Find( string path )
	{
		path = path.Trim().Trim( '/' );
		// Only an object whose path without the marks matches the path without its marks can be
		// meant; the marks are worked out for those alone.
		string unmarked = Regex.Replace( path, @"#\d+(?=/|$)", "" );
		GameObject found = null;
		GameObject plain = null;
		GameObject plainEnd = null;
		int count = 0;
		int plainCount = 0;
		foreach( Transform t in UnityEngine.Object.FindObjectsOfType<Transform>() )
		{
			GameObject go = t.gameObject;
			string plainFull = PlainPathOf( go );
			if( plainFull != unmarked && !plainFull.EndsWith( "/" + unmarked ) )
				continue;
			string full = PathOf( go );
			if( full == path )
				return go;
			if( full.EndsWith( "/" + path ) )
			{
				found = go;
				++count;
			}
			// The path without the "#N" marks, as before they were given.
			if( plain == null && plainFull == path )
				plain = go;
			if( plainFull.EndsWith( "/" + path ) )
			{
				plainEnd = go;
				++plainCount;
			}
		}
		if( count == 1 )
			return found;
		return plain != null ? plain : plainCount == 1 ? plainEnd : null;
	}

	// The path of names from the root, with "#N" after a name that active siblings share.
	public static string PathOf( GameObject go )
	{
		StringBuilder sb = new StringBuilder( NameOf( go.transform ) );
		for( Transform t = go.transform.parent; t != null; t = t.parent )
			sb.Insert( 0, NameOf( t ) + "/" );
		return sb.ToString();
	}

	static string PlainPathOf( GameObject go )
	{
		StringBuilder sb = new StringBuilder( go.name );
		for( Transform t = go.transform.parent; t != null; t = t.parent )
			sb.Insert( 0, t.name + "/" );
		return sb.ToString();
	}

	static string NameOf( Transform t )
	{
		if( t.parent == null )
			return t.name;
		int nth = 0;
		int same = 0;
		foreach( Transform sibling in t.parent )
		{
			if( sibling.name != t.name || !sibling.gameObject.activeSelf )
				continue;
			++same;
			if( sibling == t )
				nth = same;
		}
		return same > 1 ? t.name + "#" + nth : t.name;
	}

	public bool Click( string path )
	{
		GameObject go = Find( path );
		return go != null && UICamera.Click( go );
	}

	// A drag from the object at one path to the object at another, given as "FROM TO": since a
	// path may hold spaces, the first split at which both paths name an object is taken.
	public bool Drag( string paths )
	{
		string[] words = paths.Trim().Split( ' ' );
		for( int i = 1; i < words.Length; ++i )
		{
			GameObject from = Find( string.Join( " ", words, 0, i ) );
			GameObject to = Find( string.Join( " ", words, i, words.Length - i ) );
			if( from != null && to != null )
				return UICamera.Drag( from, to );
		}
		return false;
	}

	public bool Type( string path, string text )
	{
		GameObject go = Find( path );
		return go != null && UICamera.Type( go, text );
	}

	public bool Key( string name )
	{
		KeyCode key;
		if( !Enum.TryParse( name, true, out key ) )
			return false;
		Input.PressKey( key );
		return true;
	}

	// The path and text of every label that is drawn (active and enabled), the path and state of
	// every active checkbox, and the path of every active button, under the UI roots.
	public List<string> Show()
	{
		List<string> lines = new List<string>();
		foreach( UIRoot root in UnityEngine.Object.FindObjectsOfType<UIRoot>() )
		{
			foreach( UILabel label in root.GetComponentsInChildren<UILabel>() )
			{
				if( label.enabled )
					lines.Add( "label  " + PathOf( label.gameObject ) + " = " + label.text );
			}
			foreach( UICheckbox box in root.GetComponentsInChildren<UICheckbox>() )
				lines.Add( "check  " + PathOf( box.gameObject ) + " = " + ( box.isChecked ? "on" : "off" ) );
			foreach( Collider c in root.GetComponentsInChildren<Collider>() )
			{
				if( c.enabled )
					lines.Add( "button " + PathOf( c.gameObject ) );
			}
		}
		return lines;
	}
}
