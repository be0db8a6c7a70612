using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// One data table: its rows, made from a tab-separated text whose header names the fields of the
/// row class (the format is described in DnTableMng). Rows keep the order of the file; GetItem
/// finds one by TableID, Value2Item by the value of any column.
/// </summary>
public class EtTable
{
	private string m_szName;
	private Type m_kRowType;
	private List<ITableHeader> m_listItem = new List<ITableHeader>();
	private Dictionary<int, ITableHeader> m_dicItem = new Dictionary<int, ITableHeader>();

	public EtTable( string szName, Type kRowType, string szText )
	{
		m_szName = szName;
		m_kRowType = kRowType;
		_Parse( szText );
	}

	public int GetItemCount()
	{
		return m_listItem.Count;
	}

	/// <summary>
	/// The rows in table order (a new array each call).
	/// </summary>
	public ITableHeader[] GetItemList()
	{
		return m_listItem.ToArray();
	}

	/// <summary>
	/// The row at nIndex in table order, or null outside the table.
	/// </summary>
	public T Index2Item<T>( int nIndex ) where T : ITableHeader
	{
		if( nIndex < 0 || nIndex >= m_listItem.Count )
			return null;

		return m_listItem[nIndex] as T;
	}

	/// <summary>
	/// The rows in table order.
	/// </summary>
	public IEnumerable<ITableHeader> Values
	{
		get { return m_listItem; }
	}

	/// <summary>
	/// The TableID of the row at nIndex in table order, or 0 outside the table.
	/// </summary>
	public int Index2ItemID( int nIndex )
	{
		if( nIndex < 0 || nIndex >= m_listItem.Count )
			return 0;

		return m_listItem[nIndex].TableID;
	}

	/// <summary>
	/// The TableIDs of the rows in table order.
	/// </summary>
	public List<int> GetTableIDList()
	{
		List<int> list = new List<int>( m_listItem.Count );
		foreach( ITableHeader item in m_listItem )
			list.Add( item.TableID );
		return list;
	}

	public bool IsExistItem( int nTableID )
	{
		return m_dicItem.ContainsKey( nTableID );
	}

	/// <summary>
	/// The row whose TableID is nTableID, or null. bWarning logs a row that is not there.
	/// </summary>
	public T GetItem<T>( int nTableID, bool bWarning = true ) where T : ITableHeader
	{
		ITableHeader item;
		if( !m_dicItem.TryGetValue( nTableID, out item ) )
		{
			if( bWarning )
				Debug.LogWarning( string.Format( "EtTable : {0} has no row {1}", m_szName, nTableID ) );
			return null;
		}

		return item as T;
	}

	/// <summary>
	/// The first row whose column szColumn holds value, or null.
	/// </summary>
	public ITableHeader Value2Item<T>( string szColumn, T value )
	{
		FieldInfo field = _GetColumn( szColumn );
		if( field == null )
			return null;

		foreach( ITableHeader item in m_listItem )
		{
			if( _IsEqual( field.GetValue( item ), value ) )
				return item;
		}
		return null;
	}

	/// <summary>
	/// Every row whose column szColumn holds value, in table order; null when none does.
	/// </summary>
	// bWarnNoColumn and bWarnNoItem log a warning when the column is unknown or no row matches.
	public List<ITableHeader> Value2ItemList<T>( string szColumn, T value, bool bWarnNoColumn = false, bool bWarnNoItem = false )
	{
		List<ITableHeader> list = new List<ITableHeader>();
		FieldInfo field = _GetColumn( szColumn );
		if( field == null )
		{
			if( bWarnNoColumn )
				Debug.LogWarning( "EtTable.Value2ItemList : no column " + szColumn );
			return null;
		}

		foreach( ITableHeader item in m_listItem )
		{
			if( _IsEqual( field.GetValue( item ), value ) )
				list.Add( item );
		}
		if( list.Count > 0 )
			return list;
		if( bWarnNoItem )
			Debug.LogWarning( "EtTable.Value2ItemList : no row with " + szColumn + " = " + value );
		return null;
	}

	private FieldInfo _GetColumn( string szColumn )
	{
		FieldInfo field = null;
		if( !string.IsNullOrEmpty( szColumn ) )
		{
			field = m_kRowType.GetField( szColumn, BindingFlags.Public | BindingFlags.Instance );
			if( field == null )
				field = m_kRowType.GetField( szColumn, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase );
		}

		if( field == null )
			Debug.LogWarning( string.Format( "EtTable : {0} has no column {1}", m_szName, szColumn ) );
		return field;
	}

	// The value asked for is compared as the column's type: an int column matches 3 whether it is
	// asked for as an int, a byte or a short.
	private static bool _IsEqual( object fieldValue, object value )
	{
		if( object.Equals( fieldValue, value ) )
			return true;
		if( fieldValue == null || value == null )
			return false;

		try
		{
			return object.Equals( fieldValue, Convert.ChangeType( value, fieldValue.GetType(), CultureInfo.InvariantCulture ) );
		}
		catch( Exception )
		{
			return false;
		}
	}

	private void _Parse( string szText )
	{
		FieldInfo[] columns = null;
		string[] lines = szText.Split( '\n' );
		for( int nLine = 0; nLine < lines.Length; ++nLine )
		{
			string szLine = lines[nLine].TrimEnd( '\r' );
			if( szLine.Trim().Length == 0 || szLine[0] == '#' )
				continue;

			string[] cells = szLine.Split( '\t' );
			if( columns == null )
			{
				columns = new FieldInfo[cells.Length];
				for( int i = 0; i < cells.Length; ++i )
				{
					columns[i] = m_kRowType.GetField( cells[i].Trim(), BindingFlags.Public | BindingFlags.Instance );
					if( columns[i] == null )
						Debug.LogWarning( string.Format( "EtTable : {0} column {1} is no field of {2}, skipped", m_szName, cells[i].Trim(), m_kRowType.Name ) );
				}
				continue;
			}

			ITableHeader item = (ITableHeader)Activator.CreateInstance( m_kRowType );
			for( int i = 0; i < cells.Length && i < columns.Length; ++i )
			{
				if( columns[i] == null || cells[i].Length == 0 )
					continue;

				try
				{
					columns[i].SetValue( item, _ToValue( cells[i], columns[i].FieldType ) );
				}
				catch( Exception )
				{
					Debug.LogError( string.Format( "EtTable : {0} line {1}: '{2}' is no {3} for {4}", m_szName, nLine + 1, cells[i], columns[i].FieldType.Name, columns[i].Name ) );
				}
			}

			m_listItem.Add( item );
			if( m_dicItem.ContainsKey( item.TableID ) )
				Debug.LogWarning( string.Format( "EtTable : {0} line {1}: TableID {2} again, GetItem keeps the first", m_szName, nLine + 1, item.TableID ) );
			else
				m_dicItem.Add( item.TableID, item );
		}
	}

	private static object _ToValue( string szCell, Type kType )
	{
		if( kType == typeof(string) )
			return szCell;

		string szValue = szCell.Trim();
		if( kType == typeof(bool) )
		{
			if( szValue == "1" )
				return true;
			if( szValue == "0" )
				return false;
			return bool.Parse( szValue );
		}
		if( kType.IsEnum )
			return Enum.Parse( kType, szValue, true );

		return Convert.ChangeType( szValue, kType, CultureInfo.InvariantCulture );
	}
}
