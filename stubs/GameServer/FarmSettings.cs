// Stand-in for the game server's data of villages, which the client reads from its own tables: the
// village a new account starts with (its structures, a worker and a worker contract), what each
// element grows into and how long it takes, what a worker contract employs, and the price of each
// decoration and paint. The Village commands of FarmCommands read them.
using System.Collections.Generic;

namespace GameServer
{
	public class FarmSettings
	{
		// An element ("farmelement" row): its gold, how long a worker grows it, what it gives.
		public class Crop
		{
			public int		CostGold;
			public int		Seconds;
			public int		HarvestItemID;
			public short	HarvestCount = 1;
		}

		// The structures of a new account's village ("house" and "nourish" rows) and their levels.
		public List<KeyValuePair<int, byte>> StartStructures = new List<KeyValuePair<int, byte>>()
		{
			new KeyValuePair<int, byte>( 0, 1 ),			// the post box
			new KeyValuePair<int, byte>( 80001, 1 ),		// the farm
			new KeyValuePair<int, byte>( 80101, 1 ),		// its fields and its mine
			new KeyValuePair<int, byte>( 80102, 1 ),
			new KeyValuePair<int, byte>( 80103, 1 ),
			new KeyValuePair<int, byte>( 80002, 1 ),		// the job center
			new KeyValuePair<int, byte>( 80003, 1 ),		// the smith
			new KeyValuePair<int, byte>( 80004, 1 ),		// the gacha store
			new KeyValuePair<int, byte>( 80005, 1 ),		// the character room
		};

		// The workers ("npc" rows) a new account starts with.
		public List<int> StartWorkers = new List<int>() { 80301 };

		// How many workers a village may employ.
		public int MaxWorkers = 3;

		public Dictionary<int, Crop> Crops = new Dictionary<int, Crop>()
		{
			{ 80201, new Crop() { CostGold = 100, Seconds = 3, HarvestItemID = 80402, HarvestCount = 3 } },
			{ 80202, new Crop() { CostGold = 300, Seconds = 10, HarvestItemID = 80403, HarvestCount = 2 } },
			{ 80203, new Crop() { CostGold = 200, Seconds = 5, HarvestItemID = 80404 } },
		};

		// A worker contract (item) and the worker ("npc" row) it employs.
		public Dictionary<int, int> WorkerItems = new Dictionary<int, int>() { { 80401, 80301 } };

		// The prices of the decorations ("deco" rows) and paints ("color" rows): cash, then gold.
		public Dictionary<int, int[]> DecoPrices = new Dictionary<int, int[]>()
		{
			{ 80601, new int[] { 0, 500 } },
			{ 80602, new int[] { 30, 0 } },
		};
		public Dictionary<int, int[]> PaintPrices = new Dictionary<int, int[]>()
		{
			{ 80701, new int[] { 0, 300 } },
		};

		// How long a product stays on the exchange.
		public int ExchangeSeconds = GameModifire.EXCHANGE_REGISTER_LIMIT_HOUR * 60 * 60;
	}
}
