using System.Text;

/// <summary>
/// The transport encoding of a web request's "Datas": two upper-case hex digits a byte, no
/// separators.
/// </summary>
public static class HexConverter
{
	public static string BytesToString( byte[] bytDatas )
	{
		StringBuilder kBuilder = new StringBuilder( bytDatas.Length * 2 );
		foreach( byte b in bytDatas )
			kBuilder.Append( b.ToString( "X2" ) );
		return kBuilder.ToString();
	}
}
