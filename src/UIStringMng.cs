using System;
using System.Collections.Generic;

/// <summary>
/// The game's texts by number, in the language DnLocalize loaded.
///
/// Format of the string file (Resources/UIString/Localize.txt, UTF-8): tab-separated; blank lines and
/// lines starting with '#' are skipped. The first other line is the header: "ID" and then one
/// language a column, named as DnLocalize.Language names them (English, Korea). Every further line
/// is a string id and its text in each language. "\n" in a text is a line break; {0}, {1}... are
/// the places GetStringFormat fills. An empty cell takes the English text.
/// </summary>
public class UIStringMng : Singleton<UIStringMng>
{
	private Dictionary<int, string> m_dicString = new Dictionary<int, string>();
	// Ids asked for and not held, so each is logged once.
	private HashSet<int> m_setMissing = new HashSet<int>();

	private UIStringMng()
	{
	}

	/// <summary>
	/// Keeps the texts of eLanguage from the string file's text, in place of those held before.
	/// </summary>
	public void Load( string szText, DnLocalize.Language eLanguage )
	{
		m_dicString.Clear();
		m_setMissing.Clear();

		int nColumn = -1;
		int nEnglish = -1;
		string[] lines = szText.Split( '\n' );
		for( int nLine = 0; nLine < lines.Length; ++nLine )
		{
			string szLine = lines[nLine].TrimEnd( '\r' );
			if( szLine.Trim().Length == 0 || szLine[0] == '#' )
				continue;

			string[] cells = szLine.Split( '\t' );
			if( nColumn < 0 )
			{
				for( int i = 1; i < cells.Length; ++i )
				{
					if( string.Equals( cells[i].Trim(), eLanguage.ToString(), StringComparison.OrdinalIgnoreCase ) )
						nColumn = i;
					if( string.Equals( cells[i].Trim(), DnLocalize.Language.English.ToString(), StringComparison.OrdinalIgnoreCase ) )
						nEnglish = i;
				}
				if( nColumn < 0 )
				{
					Debug.LogError( "UIStringMng : the string file has no column " + eLanguage );
					return;
				}
				continue;
			}

			int nID;
			if( !int.TryParse( cells[0].Trim(), out nID ) )
			{
				Debug.LogError( string.Format( "UIStringMng : line {0}: '{1}' is no string id", nLine + 1, cells[0] ) );
				continue;
			}

			string szString = nColumn < cells.Length ? cells[nColumn] : string.Empty;
			if( szString.Length == 0 && nEnglish >= 0 && nEnglish < cells.Length )
				szString = cells[nEnglish];
			m_dicString[nID] = szString.Replace( "\\n", "\n" );
		}

		Debug.Log( string.Format( "UIStringMng : {0} strings ({1})", m_dicString.Count, eLanguage ) );
	}

	/// <summary>
	/// The text of nID; an id not held shows as "[nID]" and is logged once.
	/// </summary>
	public string GetString( int nID )
	{
		string szString;
		if( m_dicString.TryGetValue( nID, out szString ) )
			return szString;

		if( m_setMissing.Add( nID ) )
			Debug.LogWarning( "UIStringMng : no string " + nID );
		return "[" + nID + "]";
	}

	/// <summary>
	/// The text of nID with args put in its places ({0}, {1}...).
	/// </summary>
	public string GetStringFormat( int nID, params object[] args )
	{
		string szFormat = GetString( nID );
		try
		{
			return string.Format( szFormat, args );
		}
		catch( FormatException )
		{
			Debug.LogError( "UIStringMng : string " + nID + " is no format for " + args.Length + " values" );
			return szFormat;
		}
	}
}
