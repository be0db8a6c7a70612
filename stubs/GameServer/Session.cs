// Stand-in for a login session of the game server: the 17-byte key that the LOGIN reply hands out
// and every later web request carries in front of its payload (and Login/GS_LOGIN carries on the
// socket), the account it belongs to, when it began and was last used, and the game-server socket
// that logged in with it.
using System;

namespace GameServer
{
	public class Session
	{
		public const int KEY_SIZE = 17;

		public byte[]			Key;
		public string			KeyText;			// the key in hex, how ServerState finds it
		public Account			Account;
		public int				LoginTime;			// DnDate seconds
		public DateTime			LastSeen;			// UTC
		public SocketConnection	Connection;			// null while no socket is logged in with it
	}
}
