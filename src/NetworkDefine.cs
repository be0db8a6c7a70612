/// <summary>
/// The states of the game-server connection. PmNetworkManager calls the delegate set for a state
/// when the connection enters it; NONE, the first, is where a connection starts and where
/// Shutdown leaves it.
/// </summary>
public class NetworkDefine
{
	public enum eSessionState
	{
		NONE,				// not connected, or closed by the client
		CONNECTING,			// ConnectToServer is under way
		CONNECTED,
		DISCONNECTED,		// closed by the server, or lost
		CONNECT_FAILED,		// ConnectToServer could not reach the server
	}
}
