using System;

/// <summary>
/// Helpers for the fixed buffers of the packet classes. A packet array is always sent with its
/// length, so a char buffer that is meant to be fixed keeps its length and is padded with '\0'.
/// </summary>
public static class NetworkUtility
{
	// Copies src into dst, the rest of a longer dst cleared. False when either is missing or src
	// does not fit, and then dst is left as it was.
	public static bool SafeCopy<T>( T[] src, T[] dst )
	{
		if( src == null || dst == null )
			return false;
		if( src.Length > dst.Length )
			return false;

		Array.Copy( src, dst, src.Length );
		Array.Clear( dst, src.Length, dst.Length - src.Length );
		return true;
	}

	// Copies as much of src as fits into the front of dst; with bClearRest the rest of dst is
	// zeroed, else it keeps what it held.
	public static bool SafeBlockCopy( byte[] src, byte[] dst, bool bClearRest )
	{
		if( src == null || dst == null )
			return false;

		int nCount = Math.Min( src.Length, dst.Length );
		Buffer.BlockCopy( src, 0, dst, 0, nCount );
		if( bClearRest )
			Array.Clear( dst, nCount, dst.Length - nCount );
		return nCount == src.Length;
	}

	// A seed made from every byte of the key, the same for the same key.
	public static int MakeSeed( byte[] bytKey )
	{
		int nSeed = 0;
		if( bytKey == null )
			return nSeed;

		foreach( byte b in bytKey )
			nSeed = unchecked( nSeed * 31 + b );
		return nSeed;
	}

	public static bool IsNullOrZero( byte[] bytDatas )
	{
		return bytDatas == null || bytDatas.Length == 0;
	}

	// An array of nCount new objects, so that no element is null.
	public static T[] CreateArray<T>( int nCount ) where T : new()
	{
		T[] arr = new T[nCount];
		for( int i = 0; i < nCount; ++i )
			arr[i] = new T();
		return arr;
	}

	// Fills the fixed buffer dst with the string, cut to its length, the rest '\0'.
	public static void StringToChar( string str, char[] dst )
	{
		if( dst == null )
			return;

		Array.Clear( dst, 0, dst.Length );
		if( string.IsNullOrEmpty( str ) )
			return;

		str.CopyTo( 0, dst, 0, Math.Min( str.Length, dst.Length ) );
	}

	// A new buffer for the string: nLength 0 fits it to the string, else it is nLength long, the
	// string cut to it and the rest '\0'. Never null, so that the packet carries a length.
	public static char[] StringToChar2( string str, int nLength = 0 )
	{
		if( str == null )
			str = string.Empty;

		if( nLength <= 0 )
			return str.ToCharArray();

		char[] dst = new char[nLength];
		StringToChar( str, dst );
		return dst;
	}

	// The text of a buffer, up to its first '\0'.
	public static string CharToString( char[] src )
	{
		if( src == null )
			return string.Empty;

		int nLength = Array.IndexOf( src, '\0' );
		if( nLength < 0 )
			nLength = src.Length;
		return new string( src, 0, nLength );
	}
}
