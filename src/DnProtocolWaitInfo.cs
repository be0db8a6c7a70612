using System.Collections.Generic;

/// <summary>
/// Which requests wait for their answers: a request is noted when it goes out (ShowWaitInfo, by
/// PmNetworkManager for the game server and by WebPacketManager for the web) and let go when an
/// answer with its command comes back (HideWaitInfo). The web requests' waiting shows in
/// WebPacketWaitBox.
/// </summary>
public static class DnProtocolWaitInfo
{
	// Requests out and not answered yet, by command (main << 8 | sub).
	private static Dictionary<int, int> s_dicWaitCount = new Dictionary<int, int>();

	public static void ShowWaitInfo( byte nMainCommand, byte nSubCommand )
	{
		int nKey = ( nMainCommand << 8 ) | nSubCommand;
		int nCount;
		s_dicWaitCount.TryGetValue( nKey, out nCount );
		s_dicWaitCount[nKey] = nCount + 1;
	}

	/// <summary>
	/// An answer came back: one request of its command no longer waits. Answers that no request
	/// waited for (the server's own messages) change nothing.
	/// </summary>
	public static void HideWaitInfo( byte nMainCommand, byte nSubCommand )
	{
		int nKey = ( nMainCommand << 8 ) | nSubCommand;
		int nCount;
		if( !s_dicWaitCount.TryGetValue( nKey, out nCount ) )
			return;

		if( nCount <= 1 )
			s_dicWaitCount.Remove( nKey );
		else
			s_dicWaitCount[nKey] = nCount - 1;
	}
}
