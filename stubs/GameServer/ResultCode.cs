// Stand-in for the game server's result codes: the m_nResult values of its replies. Those that the
// client tells apart (LoginTask's switches) carry the client's numbers; the rest are the stand-in's
// own, and the client shows them as a number.
namespace GameServer
{
	public static class ResultCode
	{
		public const int SUCCESS				= (int)DnProtocol.eResult.SUCCESS;

		// LOGIN (LoginTask.OnResLogin)
		public const int WRONG_PASSWORD			= -1;			// "check your ID and password"
		public const int NO_NICKNAME			= -2;			// the client opens the nickname screen
		public const int SUSPENDED				= -100;			// "this account has been suspended"
		public const int OLD_VERSION			= -10002;		// "a new version of the game is out" (AUTH too)
		public const int NO_ACCOUNT				= 1050000003;	// the client offers to create the account

		// CREATE_ACCOUNT and CREATE_NICKNAME (LoginTask.OnResCreateAccount, OnReqCreateNick)
		public const int NAME_TAKEN				= -1;			// "this name is already in use"
		public const int NAME_FORM				= -3;			// "names must be 2 to 10 letters or digits"
		public const int ID_TAKEN				= -101;			// "this ID is already in use"
		public const int CREATE_FAILED			= -201;			// "could not create the account"

		// The stand-in's own.
		public const int BAD_REQUEST			= -400;			// the request does not hold what the command reads
		public const int NO_SESSION				= -410;			// no login session has this key (or it ran out)
		public const int NO_CHARACTER			= -500;			// not a character of the account
		public const int BAD_CLASS				= -501;			// not a class that can be created
		public const int NO_FREE_SLOT			= -502;			// every character slot is taken
		public const int NO_VILLAGE				= -600;			// no account has the village asked for

		// The item commands (InventoryCommands).
		public const int NO_ITEM				= -700;			// the item is not in the account's bag
		public const int ITEM_EQUIPPED			= -701;			// a worn item is not sold or deleted
		public const int CANNOT_SELL			= -702;			// the item table says it is not sold
		public const int BAG_FULL				= -703;			// no free place in the bag
		public const int NOT_ENOUGH_GOLD		= -704;
		public const int NOT_EQUIPPABLE			= -705;			// not worn, or not by the character's class
		public const int NOT_USABLE				= -706;			// not an item of that use
		public const int NO_BIGGER_BAG			= -707;			// the bag is at its largest, or not the size named
		public const int NO_AVATAR				= -708;			// no such avatar, not unsealed, or not worn
		public const int NOT_ENOUGH_ITEM		= -709;			// the bag lacks the material
		public const int AVATAR_UNSEALED		= -710;			// unsealed already, or at its top level

		// The growth commands (collection, skills, cards, missions); too little gold (or items) is
		// NOT_ENOUGH_GOLD above.
		public const int NOT_COLLECTED			= -730;			// the collection (or the skill, the card) is not the account's
		public const int NOT_MASTERED			= -731;			// the collection's level is not mastered (the mission not done)
		public const int ALREADY_TAKEN			= -732;			// the reward was taken already
		public const int LEVEL_LIMIT			= -734;			// the character's level is too low for it
		public const int SLOT_LOCKED			= -735;			// the slot is not open (or not one)

		// The item upgrade commands (enchant, sockets, runes, craft).
		public const int SOCKET_FULL			= -740;			// every socket is open (or every open one holds a gem)
		public const int NOT_ENOUGH_CASH		= -741;
	}
}
