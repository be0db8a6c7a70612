using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Xml;

/// <summary>
/// A text with marked elements (an account, an item) that a label shows as links. ParseString is
/// the text as shown, with each element replaced by its shown text; each ParseInfo is one element.
/// The marks are XML elements within the text (the Make* helpers write them):
/// &lt;UISTRING ID="n"&gt;...&lt;/UISTRING&gt; shows the UI string n formatted with the shown texts of
/// the elements inside it as {0}, {1}...; &lt;ACCOUNT ID="unique" NAME="nickname"/&gt; shows the
/// nickname; &lt;ITEM ID="item id" UNIQUE="unique" GRADE="grade" NAME="name"/&gt; shows the item's
/// name; &lt;PARAM VALUE="text"/&gt; shows the text. A text without marks shows as it is.
/// </summary>
public class XMLString
{
	public enum eELEMENT_TYPE
	{
		NONE,
		UISTRING,
		ACCOUNT,
		ITEM,
		PARAM,
	}

	public class ParseInfo
	{
		public eELEMENT_TYPE elementType = eELEMENT_TYPE.NONE;
		// The element's attributes: ID of an account and UNIQUE of an item as long, ID and GRADE
		// of an item as int, the others as they are written.
		public Dictionary<string, object> dicValue = new Dictionary<string, object>();
		// The element's text as it stands in ParseString.
		public string resultStr = string.Empty;
	}

	const string TAG_UISTRING = "UISTRING";
	const string TAG_ACCOUNT = "ACCOUNT";
	const string TAG_ITEM = "ITEM";
	const string TAG_PARAM = "PARAM";

	private string m_szParseString = string.Empty;

	/// <summary>
	/// The account and item elements of the text, in the order they stand.
	/// </summary>
	public List<ParseInfo> listParseInfo = new List<ParseInfo>();

	public string ParseString
	{
		get { return m_szParseString; }
	}

	public XMLString( string strSource )
	{
		m_szParseString = _Parse( strSource, listParseInfo );
	}

	/// <summary>
	/// The text as shown.
	/// </summary>
	public static string Parse( string strSource )
	{
		return _Parse( strSource, null );
	}

	public static string MakeBeginUIString( int nStringID )
	{
		return string.Format( "<{0} ID=\"{1}\">", TAG_UISTRING, nStringID );
	}

	public static string MakeEndUIString()
	{
		return string.Format( "</{0}>", TAG_UISTRING );
	}

	public static string MakeAccount( long nAccountUnique, string strNickName )
	{
		return string.Format( "<{0} ID=\"{1}\" NAME=\"{2}\"/>", TAG_ACCOUNT, nAccountUnique, _Escape( strNickName ) );
	}

	public static string MakeItem( DnItem kItem )
	{
		if( kItem == null )
			return string.Empty;

		return string.Format( "<{0} ID=\"{1}\" UNIQUE=\"{2}\" GRADE=\"{3}\" NAME=\"{4}\"/>", TAG_ITEM, kItem.m_nClassID, kItem.UniqueID, (int)kItem.m_ItemGrade, _Escape( kItem.m_szItemName ) );
	}

	public static string MakeParam( string strValue )
	{
		return string.Format( "<{0} VALUE=\"{1}\"/>", TAG_PARAM, _Escape( strValue ) );
	}

	static string _Escape( string str )
	{
		return SecurityElement.Escape( str ?? string.Empty );
	}

	// The shown text; the account and item elements go into listInfo where one is given. A text
	// whose marks cannot be read shows as it is.
	static string _Parse( string strSource, List<ParseInfo> listInfo )
	{
		if( string.IsNullOrEmpty( strSource ) )
			return string.Empty;
		if( strSource.IndexOf( '<' ) < 0 )
			return strSource;

		XmlDocument doc = new XmlDocument();
		try
		{
			doc.LoadXml( "<ROOT>" + strSource + "</ROOT>" );
		}
		catch( XmlException )
		{
			return strSource;
		}

		List<ParseInfo> found = new List<ParseInfo>();
		StringBuilder sb = new StringBuilder();
		foreach( XmlNode node in doc.DocumentElement.ChildNodes )
			sb.Append( _NodeText( node, found ) );

		if( listInfo != null )
			listInfo.AddRange( found );
		return sb.ToString();
	}

	static string _NodeText( XmlNode node, List<ParseInfo> found )
	{
		if( node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA || node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace )
			return node.Value;
		if( node.NodeType != XmlNodeType.Element )
			return string.Empty;

		switch( node.Name )
		{
		case TAG_UISTRING:
			{
				// The children are the format's values, in order; text between them is kept too.
				List<object> values = new List<object>();
				foreach( XmlNode child in node.ChildNodes )
				{
					string strChild = _NodeText( child, found );
					if( child.NodeType == XmlNodeType.Element || strChild.Trim().Length > 0 )
						values.Add( strChild );
				}

				int nID;
				int.TryParse( _Attr( node, "ID" ), out nID );
				string strFormat = Singleton<UIStringMng>.Instance.GetString( nID );
				if( string.IsNullOrEmpty( strFormat ) )
					return string.Join( " ", values.ConvertAll( v => (string)v ).ToArray() );
				try
				{
					return string.Format( strFormat, values.ToArray() );
				}
				catch( System.FormatException )
				{
					return strFormat;
				}
			}
		case TAG_ACCOUNT:
			{
				ParseInfo info = new ParseInfo();
				info.elementType = eELEMENT_TYPE.ACCOUNT;
				long nUnique;
				long.TryParse( _Attr( node, "ID" ), out nUnique );
				info.dicValue["ID"] = nUnique;
				info.dicValue["NAME"] = _Attr( node, "NAME" );
				info.resultStr = _Attr( node, "NAME" );
				found.Add( info );
				return info.resultStr;
			}
		case TAG_ITEM:
			{
				ParseInfo info = new ParseInfo();
				info.elementType = eELEMENT_TYPE.ITEM;
				int nID, nGrade;
				long nUnique;
				int.TryParse( _Attr( node, "ID" ), out nID );
				long.TryParse( _Attr( node, "UNIQUE" ), out nUnique );
				int.TryParse( _Attr( node, "GRADE" ), out nGrade );
				info.dicValue["ID"] = nID;
				info.dicValue["UNIQUE"] = nUnique;
				info.dicValue["GRADE"] = nGrade;
				info.dicValue["NAME"] = _Attr( node, "NAME" );

				// An item without a name shows the name of its row of the item table.
				string strName = _Attr( node, "NAME" );
				if( string.IsNullOrEmpty( strName ) )
				{
					THitem thItem = Singleton<DnTableMng>.Instance.GetItem<THitem>( nID, false );
					if( thItem != null )
						strName = Singleton<UIStringMng>.Instance.GetString( thItem._Name );
				}
				info.resultStr = strName;
				found.Add( info );
				return info.resultStr;
			}
		case TAG_PARAM:
			return _Attr( node, "VALUE" );
		}

		// An element of no known kind shows its text.
		StringBuilder sb = new StringBuilder();
		foreach( XmlNode child in node.ChildNodes )
			sb.Append( _NodeText( child, found ) );
		return sb.ToString();
	}

	static string _Attr( XmlNode node, string strName )
	{
		XmlAttribute attr = node.Attributes != null ? node.Attributes[strName] : null;
		return attr != null ? attr.Value : string.Empty;
	}
}
