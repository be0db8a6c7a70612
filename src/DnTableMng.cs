using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the game's data tables, loaded once at boot by Initialize("Table/TableList").
///
/// Format (all files UTF-8 text under Resources/, read as TextAssets):
/// - The list (Table/TableList.txt): one table name a line. Blank lines and lines starting with '#'
///   are skipped. Each table is the file of that name in the list's folder (Table/ProhibitedWord.txt).
/// - The row class of a table is "TH" + its name in lower case: ProhibitedWord -> THprohibitedword,
///   ui -> THui. GetTable finds a table by its name without regard to case; GetItem&lt;T&gt; finds it
///   from T's name the same way.
/// - A table file is tab-separated. Blank lines and lines starting with '#' are skipped. The first
///   other line is the header: each cell names a public field of the row class, TableID (the row's
///   id, from ITableHeader) included. Every further line is one row, its cells in header order.
/// - Cells: int and float as written ('.' for decimals), bool as true/false or 1/0, enums by name or
///   number, strings as they stand (no tabs or line breaks). An empty or missing cell keeps the
///   field's default. Rows keep the order of the file.
/// </summary>
public class DnTableMng : Singleton<DnTableMng>
{
	private Dictionary<string, EtTable> m_dicTable = new Dictionary<string, EtTable>( StringComparer.OrdinalIgnoreCase );
	// Names asked for and not held, so each is logged once.
	private HashSet<string> m_setMissingTable = new HashSet<string>( StringComparer.OrdinalIgnoreCase );

	private DnTableMng()
	{
	}

	public void Initialize( string szListPath )
	{
		m_dicTable.Clear();
		m_setMissingTable.Clear();

		TextAsset kList = Singleton<EtResMng>.Instance.Load<TextAsset>( szListPath, false );
		if( kList == null )
		{
			Debug.LogError( "DnTableMng : no table list " + szListPath );
			return;
		}

		string szFolder = Path.GetDirectoryName( szListPath ).Replace( '\\', '/' );
		string[] lines = kList.text.Split( '\n' );
		for( int i = 0; i < lines.Length; ++i )
		{
			string szName = lines[i].Trim();
			if( szName.Length == 0 || szName[0] == '#' )
				continue;

			Type kRowType = typeof(DnTableMng).Assembly.GetType( "TH" + szName.ToLowerInvariant(), false, true );
			if( kRowType == null || !typeof(ITableHeader).IsAssignableFrom( kRowType ) )
			{
				Debug.LogError( "DnTableMng : no row class TH" + szName.ToLowerInvariant() + " for table " + szName );
				continue;
			}

			string szPath = szFolder.Length > 0 ? szFolder + "/" + szName : szName;
			TextAsset kText = Singleton<EtResMng>.Instance.Load<TextAsset>( szPath, false );
			if( kText == null )
			{
				Debug.LogError( "DnTableMng : no table file " + szPath );
				continue;
			}

			m_dicTable[szName] = new EtTable( szName, kRowType, kText.text );
		}

		Debug.Log( "DnTableMng : " + m_dicTable.Count + " tables loaded" );
	}

	/// <summary>
	/// The table of that name (any case), or null when it is not loaded.
	/// </summary>
	public EtTable GetTable( string szName )
	{
		EtTable table;
		if( szName != null && m_dicTable.TryGetValue( szName, out table ) )
			return table;

		if( m_setMissingTable.Add( szName ?? string.Empty ) )
			Debug.LogWarning( "DnTableMng : no table " + szName );
		return null;
	}

	/// <summary>
	/// The row of the table that T belongs to (THitem -> item) whose TableID is nTableID, or null.
	/// bWarning logs a row that is not there.
	/// </summary>
	public T GetItem<T>( int nTableID, bool bWarning = true ) where T : ITableHeader
	{
		EtTable table = GetTable( typeof(T).Name.Substring( 2 ) );
		if( table == null )
			return null;

		return table.GetItem<T>( nTableID, bWarning );
	}

	/// <summary>
	/// The first row of the table whose column szColumn holds value, or null when the table or
	/// the value is not found.
	/// </summary>
	public ITableHeader Value2Item<T>( string szTable, string szColumn, T value )
	{
		EtTable table = GetTable( szTable );
		if( table == null )
			return null;

		return table.Value2Item<T>( szColumn, value );
	}

	/// <summary>
	/// Every row of the table whose column szColumn holds value, in table order; null when the table
	/// or the value is not found. bWarnNoTable and bWarnNoItem log those two cases.
	/// </summary>
	public List<ITableHeader> Value2ItemList<T>( string szTable, string szColumn, T value, bool bWarnNoTable = true, bool bWarnNoItem = true )
	{
		EtTable table;
		if( szTable == null || !m_dicTable.TryGetValue( szTable, out table ) )
		{
			if( bWarnNoTable )
				Debug.LogWarning( "DnTableMng : no table " + szTable );
			return null;
		}

		List<ITableHeader> list = table.Value2ItemList<T>( szColumn, value );
		if( list == null && bWarnNoItem )
			Debug.LogWarning( string.Format( "DnTableMng : no row of {0} with {1} = {2}", szTable, szColumn, value ) );
		return list;
	}
}
