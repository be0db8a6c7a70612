using System.Collections;
using UnityEngine;

/// <summary>
/// Scene changes behind a fade: the screen fades out to a colour, the level loads, and the new
/// level fades in from that colour. The fade itself is the colour and its alpha (fadeColor), which
/// the screen draws over everything; a hidden object that survives level loads runs it.
/// </summary>
public static class AutoFadeLevel
{
	/// <summary>
	/// The progress of a level load started by LevelAsyncFadeOut: isDone turns true once the new
	/// level is in.
	/// </summary>
	public class LoadOperation
	{
		public bool isDone;
	}

	/// <summary>
	/// The load that the last LevelAsyncFadeOut started; null before the first one.
	/// </summary>
	public static LoadOperation asyncOperation;

	/// <summary>
	/// The colour over the screen; its alpha is 0 while no fade shows.
	/// </summary>
	public static Color fadeColor = new Color( 0f, 0f, 0f, 0f );

	// Runs the fades on an object that level loads keep.
	class Fader : MonoBehaviour
	{
	}

	static Fader s_Fader;

	static Fader GetFader()
	{
		if( s_Fader == null )
		{
			GameObject go = new GameObject( "AutoFadeLevel" );
			Object.DontDestroyOnLoad( go );
			s_Fader = go.AddComponent<Fader>();
		}
		return s_Fader;
	}

	/// <summary>
	/// Fades the screen in from the colour over fTime seconds.
	/// </summary>
	public static void LevelFadeIn( float fTime, Color color )
	{
		Fader fader = GetFader();
		fader.StopAllCoroutines();
		fader.StartCoroutine( co_Fade( color, 1f, 0f, fTime ) );
	}

	/// <summary>
	/// Fades out to the colour, loads the level and fades it in.
	/// </summary>
	public static void LevelFadeOut( string strLevelName, bool bAdditive, float fTime, Color color )
	{
		Fader fader = GetFader();
		fader.StopAllCoroutines();
		fader.StartCoroutine( co_FadeLoad( strLevelName, bAdditive, fTime, color, null ) );
	}

	/// <summary>
	/// As LevelFadeOut; asyncOperation reports when the level is in.
	/// </summary>
	public static void LevelAsyncFadeOut( string strLevelName, bool bAdditive, float fTime, Color color )
	{
		asyncOperation = new LoadOperation();
		Fader fader = GetFader();
		fader.StopAllCoroutines();
		fader.StartCoroutine( co_FadeLoad( strLevelName, bAdditive, fTime, color, asyncOperation ) );
	}

	static IEnumerator co_FadeLoad( string strLevelName, bool bAdditive, float fTime, Color color, LoadOperation kOperation )
	{
		yield return GetFader().StartCoroutine( co_Fade( color, 0f, 1f, fTime ) );

		// The engine here loads a level only in place of the current one, so an additive load
		// replaces the scene as well.
		if( bAdditive )
			Debug.LogWarning( "AutoFadeLevel : additive load of " + strLevelName + " replaces the scene" );
		Application.LoadLevel( strLevelName );

		// The load takes effect at the end of the frame.
		while( Application.loadedLevelName != strLevelName )
			yield return null;

		if( kOperation != null )
			kOperation.isDone = true;

		yield return GetFader().StartCoroutine( co_Fade( color, 1f, 0f, fTime ) );
	}

	// Moves the alpha of the colour from fFrom to fTo in fTime seconds of real time, so that a
	// paused game fades as well.
	static IEnumerator co_Fade( Color color, float fFrom, float fTo, float fTime )
	{
		float fStart = Time.realtimeSinceStartup;
		float fRate = fTime > 0f ? 0f : 1f;
		while( true )
		{
			if( fTime > 0f )
				fRate = Mathf.Clamp01( ( Time.realtimeSinceStartup - fStart ) / fTime );
			fadeColor = new Color( color.r, color.g, color.b, Mathf.Lerp( fFrom, fTo, fRate ) );
			if( fRate >= 1f )
				yield break;
			yield return null;
		}
	}
}
