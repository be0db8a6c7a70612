using System;

/// <summary>
/// The protocol's time: an int of seconds since 2010-01-01 00:00:00 UTC (a signed int reaches
/// into 2078). A DateTime of the game is local time.
/// </summary>
public static class DnDate
{
	private static readonly DateTime EPOCH = new DateTime( 2010, 1, 1, 0, 0, 0, DateTimeKind.Utc );

	public static DateTime GetDateTime( int nSeconds )
	{
		return EPOCH.AddSeconds( nSeconds ).ToLocalTime();
	}

	public static int DiffSeconds( DateTime kTime )
	{
		return (int)( kTime.ToUniversalTime() - EPOCH ).TotalSeconds;
	}

	public static int CurrentDiffSeconds()
	{
		return DiffSeconds( DateTime.Now );
	}

	public static string ToString( int nSeconds )
	{
		return GetDateTime( nSeconds ).ToString( "yyyy/MM/dd HH:mm" );
	}
}
