using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop: its window and tabs, the random market, real-money purchases, buying wealth with
/// dragon stones, VIP grades, the gacha store, and the box for too little.
/// </summary>
public class ShopTests
{
	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	// An account with one character, this wallet and an empty bag (readied further by setUp), logged
	// in and standing in the village.
	static GameServer.Account InVillageWith( int cash, long gold = 10000, short bag = 60, Action<GameServer.Account> setUp = null )
	{
		string id = GameSession.NewId( "shop" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Sh" ) );
		account.Inventory.Clear();
		account.ChargeCash = cash;
		account.Gold = gold;
		account.MaxBaseInventory = bag;
		account.MaxClearRankInventory = 0;
		Server.State.CreateCharacter( account, 1 );
		if( setUp != null )
			setUp( account );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" ) );
		GameSession.Step( 10 );
		return account;
	}

	const string GRID = "CashStoreUI/Panel/UIGrid/";

	static string Text( string path )
	{
		return GameSession.LabelText( path );
	}

	// Waits until the object is shown, and for its scripts to start.
	static void WaitShown( string path )
	{
		GameSession.StepUntil( () => GameSession.IsShown( path ) );
		GameSession.Step( 2 );
	}

	// Closes the shop as its close button does.
	static void CloseShop()
	{
		GameSession.Click( "ShopUI/Button_Close" );
		GameSession.Step( 5 );
	}

	[Fact]
	public void TheHeartAndCashButtons_OpenTheShop_AndEachTabShowsItsGoods()
	{
		InVillageWith( 0 );

		// The heart button opens the item tab, on its first sub tab.
		GameSession.Click( "HUD_GoldCash/Button_Star" );
		WaitShown( GRID + "ShopMarketStoreItem(Clone)50002" );
		Assert.Equal( "Items", Text( "ShopUI/ShopSubTabLabel" ) );
		Assert.Equal( "Iron Ore", Text( GRID + "ShopMarketStoreItem(Clone)50002/ItemName" ) );
		Assert.Equal( "1500", Text( GRID + "ShopMarketStoreItem(Clone)50003/Price" ) );
		Assert.Equal( "Stones", Text( "ShopUI/ShopSubTab/ShopSubTabItem(Clone)2/SubTabLabel" ) );

		GameSession.Click( "ShopUI/ShopSubTab/ShopSubTabItem(Clone)2" );
		WaitShown( GRID + "ShopMarketStoreItem(Clone)50004" );
		Assert.False( GameSession.IsShown( GRID + "ShopMarketStoreItem(Clone)50002" ) );

		GameSession.Click( "ShopUI/ShopMainTab/ShopTabItem(Clone)1" );
		WaitShown( GRID + "ShopMarketStoreItem(Clone)50001" );
		Assert.Equal( "Special", Text( "ShopUI/ShopSubTabLabel" ) );
		Assert.Equal( "Ruby", Text( GRID + "ShopMarketStoreItem(Clone)50001/ItemName" ) );
		CloseShop();
		Assert.False( GameSession.IsShown( "ShopUI/ShopMainTab" ) );
		Assert.False( GameSession.IsShown( "CashStoreUI/Panel" ) );

		// The cash button opens the dragon stone tab, with the VIP bar, and its help.
		GameSession.Click( "HUD_GoldCash/Button_Cash" );
		WaitShown( GRID + "CashStoreItem(Clone)50002" );
		Assert.Equal( "0.99", Text( GRID + "CashStoreItem(Clone)50002/Pivot/Price" ) );
		Assert.Equal( "+50 bonus", Text( GRID + "CashStoreItem(Clone)50003/Bonus/BonusLabel" ) );
		Assert.Equal( "0", Text( "CashStoreUI/VipInfo/VipCurLabel" ) );
		Assert.Equal( "1", Text( "CashStoreUI/VipInfo/vipNextUI/VipNextLabel" ) );
		Assert.Equal( "VIP points\n0/100", Text( "CashStoreUI/VipInfo/vipNextUI/VipPointLabel" ) );

		GameSession.Click( "ShopUI/Button_Help" );
		Assert.StartsWith( "Dragon stones are bought with real money", Text( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		CloseShop();
	}


	// The buy button of the item screen that the picked good opened.
	static void BuyPickedGood()
	{
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/BuyBtn" );
	}

	// Takes the got items' popup away (its close button asks the mailbox, another helper's view, to
	// refresh).
	static void DropGetItemUI()
	{
		MonoSingleton<UIManager>.instance.StackClearAndDestoryUI( UIList.GetItemUI );
	}

	[Fact]
	public void TheRandomMarket_SellsItsOffer_AndTheResetDrawsANewOne()
	{
		GameServer.Account account = InVillageWith( 100, 100000 );
		GameSession.Click( "HUD_GoldCash/Button_Star" );
		WaitShown( "ShopUI/ShopMainTab/ShopTabItem(Clone)2" );
		GameSession.Click( "ShopUI/ShopMainTab/ShopTabItem(Clone)2" );
		WaitShown( "ShopUI/ShopSubTab/BlackMarket/Button_Renewal" );
		Assert.Equal( "Black Market", Text( "ShopUI/ShopSubTabLabel" ) );
		Assert.Equal( "10", Text( "ShopUI/ShopSubTab/BlackMarket/LabelResetValue" ) );

		List<THitemstore> offer = Task<ItemStoreTask>.Instance.RandomItem.m_lstRandomItemStore;
		Assert.Equal( 8, offer.Count );
		THitemstore row = offer.First( r => r._PriceType == (int)WealthType.Gold );
		string good = GRID + "ShopMarketStoreItem(Clone)" + row.TableID;
		Assert.Equal( row._PriceAmount.ToString(), Text( good + "/Price" ) );

		GameSession.Click( good );
		Assert.Same( GameHost.Find( good ).GetComponent<ShopMarketStoreItem>(), CashStoreUI.Instance.m_kSelectMarketStoreItem );
		BuyPickedGood();
		GameSession.StepUntil( () => account.Inventory.Any( i => i.ItemID == row._ItemID ) && GameSession.IsShown( good + "/SoldOut" ) );

		Assert.Equal( 100000 - row._PriceAmount, account.Gold );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Gold == account.Gold );
		Assert.Equal( Math.Max( 1, row._Amount ), Task<PlayerTask>.Instance.Inventory.GetItemCount( row._ItemID ) );
		Assert.True( MonoSingleton<UIManager>.instance.IsActiveUI( UIList.GetItemUI ) );
		DropGetItemUI();

		// The reset: a new offer for ten dragon stones, nothing of it sold.
		int seed = account.ItemStoreRandomSeed;
		GameSession.Click( "ShopUI/ShopSubTab/BlackMarket/Button_Renewal" );
		GameSession.StepUntil( () => Task<ItemStoreTask>.Instance.RandomItem.m_nRandomItemSeed == account.ItemStoreRandomSeed && account.ItemStoreRandomSeed != seed );
		Assert.Equal( 90, account.ChargeCash );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Cash == 90 );
		Assert.DoesNotContain( true, account.ItemStoreBuys );
		Assert.NotEqual( offer.Select( r => r.TableID ), Task<ItemStoreTask>.Instance.RandomItem.m_lstRandomItemStore.Select( r => r.TableID ) );
		GameSession.Step( 100 );
		Assert.False( GameSession.IsShown( GRID + "ShopMarketStoreItem(Clone)" + Task<ItemStoreTask>.Instance.RandomItem.m_lstRandomItemStore[0].TableID + "/SoldOut" ) );
		CloseShop();
	}

	// A store's receipt of a paid purchase of the product, as a store plugin would hand it over.
	static Dictionary<string, object> Receipt( string product, string order )
	{
		return new Dictionary<string, object>
		{
			{ "packageName", "game.client" }, { "orderId", order }, { "productId", product },
			{ "developerPayload", "" }, { "type", "inapp" }, { "purchaseTime", 1700000000000L },
			{ "purchaseState", (byte)0 }, { "purchaseToken", "token-" + order }, { "signature", "sig-" + order },
			{ "originalJson", "{\"orderId\":\"" + order + "\"}" },
		};
	}

	[Fact]
	public void ARealMoneyPurchase_StaysUnpaidFromTheStore_AndAReceiptCreditsItsStones()
	{
		GameServer.Account account = InVillageWith( 0 );
		GameSession.Click( "HUD_GoldCash/Button_Cash" );
		WaitShown( GRID + "CashStoreItem(Clone)50002" );

		GameSession.Click( GRID + "CashStoreItem(Clone)50002" );
		Assert.Equal( "0.99", Text( "GoldCash_addUI_01/PurchasePrice" ) );
		Assert.Equal( "100", Text( "GoldCash_addUI_01/Value" ) );
		int mark = GameSession.LogMark;
		GameSession.Click( "GoldCash_addUI_01/Button_OK" );
		Assert.False( GameSession.IsShown( "GoldCash_addUI_01/Button_OK" ) );
		Assert.True( GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.Contains( GameSession.LogSince( mark ), l => l.Contains( "[CASH_BUY] 50002 : no store, not paid" ) );
		GameSession.DismissBoxes();
		GameSession.Step( 30 );
		Assert.Equal( 0, account.ChargeCash );
		Assert.Empty( account.CashBuyOrders );
		CloseShop();

		// A paid purchase's receipt of the 550 stones, handed in by the test (the one place that
		// hands one in): the stones are credited, and their VIP points reach grade 2, which is asked
		// for and shown.
		Task<ItemTask>.Instance.RequestCashBuy( 50003, Receipt( "dragonstone_550", "order-" + account.AccountUnique ) );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Cash == 550 && Task<PlayerTask>.Instance.VIPGrade == 2 );
		Assert.Equal( 550, account.ChargeCash );
		Assert.Equal( 500, Task<PlayerTask>.Instance.VIPPoint );
		Assert.Equal( 2, account.VipGrade );
		Assert.Equal( "2", Text( "VIPGradeUI/GradeLabel" ) );
		// Grade 2 gives two more dungeon auto-clears and one more altar ticket than grade 0.
		Assert.Equal( account.TimeCounts.Single( c => c.m_nType == (byte)eTIME_COUNT.CLEAR_INSTANCE ).m_nMaxCount, Task<TimeCountTask>.Instance.GetMaxCount( eTIME_COUNT.CLEAR_INSTANCE ) );
		Assert.Equal( 5, Task<TimeCountTask>.Instance.GetMaxCount( eTIME_COUNT.CLEAR_INSTANCE ) );
		Assert.Equal( 4, Task<TimeCountTask>.Instance.GetMaxCount( eTIME_COUNT.ALTAR_DRAGON ) );
		GameSession.Click( "VIPGradeUI/Close" );
	}

	[Fact]
	public void TheGoldAndKeyButtons_BuyThemWithDragonStones_AsDoesTheCashStoresGoldPack()
	{
		GameServer.Account account = InVillageWith( 100, 10000 );
		short keys = Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.KEY );

		GameSession.Click( "HUD_GoldCash/Button_Gold" );
		Assert.Equal( "Gold", Text( "GoldBuyUI/Title" ) );
		Assert.Equal( "10", Text( "GoldBuyUI/Price" ) );
		Assert.Equal( "10,000", Text( "GoldBuyUI/Amount" ) );
		Assert.Equal( "10", Text( "GoldBuyUI/BuyCount" ) );
		GameSession.Click( "GoldBuyUI/Button_Buy" );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Cash == 90 );
		Assert.Equal( 90, account.ChargeCash );
		Assert.Contains( account.Gold, new long[] { 20000, 30000 } );
		Assert.Equal( account.Gold, Task<PlayerTask>.Instance.Inventory.Gold );
		Assert.Equal( string.Format( "{0:#,0}", account.Gold - 10000 ), Text( "GoldCash_addUI_02/Value" ) );
		Assert.Equal( "Gold bought", Text( "GoldCash_addUI_02/Title" ) );
		GameSession.Click( "GoldCash_addUI_02/Button_OK" );
		// The next buy of the day costs more, and one buy fewer is left.
		Assert.Equal( "20", Text( "GoldBuyUI/Price" ) );
		Assert.Equal( "9", Text( "GoldBuyUI/BuyCount" ) );
		GameSession.Click( "GoldBuyUI/Button_Cancel" );
		GameSession.Step( 10 );

		GameSession.Click( "HUD_GoldCash/Button_Key" );
		Assert.Equal( "Key", Text( "GoldBuyUI/Title" ) );
		GameSession.Click( "GoldBuyUI/Button_Buy" );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Cash == 85 );
		Assert.Equal( keys + 5, Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.KEY ) );
		Assert.Equal( keys + 5, account.TimeCounts.Single( c => c.m_nType == (byte)eTIME_COUNT.KEY ).m_nCurrentCount );
		GameSession.Click( "GoldCash_addUI_02/Button_OK" );
		GameSession.Click( "GoldBuyUI/Button_Cancel" );
		GameSession.Step( 10 );

		// The cash store's gold pack: 20 dragon stones for 20,000 gold (System/WEALTH_EXCHANGE).
		long gold = account.Gold;
		GameSession.Click( "HUD_GoldCash/Button_Cash" );
		WaitShown( GRID + "CashStoreItem(Clone)50001" );
		GameSession.Click( GRID + "CashStoreItem(Clone)50001" );
		Assert.Equal( "20", Text( "GoldCash_addUI_01/PurchasePrice" ) );
		GameSession.Click( "GoldCash_addUI_01/Button_OK" );
		GameSession.StepUntil( () => GameSession.IsShown( "GoldCash_addUI_02/Value" ) );
		Assert.Equal( "20,000", Text( "GoldCash_addUI_02/Value" ) );
		Assert.Equal( 65, account.ChargeCash );
		Assert.Equal( gold + 20000, account.Gold );
		Assert.Equal( account.Gold, Task<PlayerTask>.Instance.Inventory.Gold );
		Assert.Equal( 65, Task<PlayerTask>.Instance.Inventory.Cash );
		GameSession.Click( "GoldCash_addUI_02/Button_OK" );
		CloseShop();
	}

	[Fact]
	public void TheVipGrade_WhoseRewardIsTakenOnce_FromTheVipScreen()
	{
		// An account whose bought stones brought 500 VIP points, grade 2.
		GameServer.Account account = InVillageWith( 0, setUp: a =>
		{
			a.VIPPoint = 500;
			a.VipGrade = 2;
		} );

		// The VIP screen, from the cash store's VIP bar: the grade 1 reward is taken once.
		GameSession.Click( "HUD_GoldCash/Button_Cash" );
		WaitShown( "CashStoreUI/VipInfo/Button_VIP" );
		Assert.Equal( "2", Text( "CashStoreUI/VipInfo/VipCurLabel" ) );
		GameSession.Click( "CashStoreUI/VipInfo/Button_VIP" );
		Assert.False( GameSession.IsShown( "ShopUI/ShopMainTab" ) );
		Assert.Equal( "2", Text( "VIPInfoUI/GradeLabel" ) );
		Assert.False( GameSession.IsShown( "VIPInfoUI/Reward1/Received" ) );
		GameSession.Click( "VIPInfoUI/Reward1/Button_Get" );
		GameSession.StepUntil( () => GameSession.IsShown( "VIPInfoUI/Reward1/Received" ) );
		Assert.Equal( 1 << 1, account.VipRewardItemFlag );
		Assert.Single( account.Mails, m => m.Category == (byte)DnPost.ePOST_TYPE.VIP_REWARD );
		GameSession.Click( "VIPInfoUI/Close" );
		GameSession.Step( 10 );

		// The party cost exemptions used today, asked for again when their day is over.
		account.PartyCostExemptionCnt = 2;
		Task<VipSystemTask>.Instance.VIP_PartyCostExemptionDate = 0;
		GameSession.StepUntil( () => Task<VipSystemTask>.Instance.VIP_PartyCostCount == 2 );
		Assert.Equal( account.PartyCostExemptionUpdateDate, Task<VipSystemTask>.Instance.VIP_PartyCostExemptionDate );
	}

	const string BOARD = "GachaStoreUI/Main_Root/Board/UIGrid/";
	// The village menu's gacha row (HUD_VillageMenuUI.OnClickGacha).
	const string GACHA_ROW = "HUD_VillageMenuUI/root/Table/Gacha";

	[Fact]
	public void TheGachaStore_DrawsFromItsBoard_AndARenewalDrawsANewBoard()
	{
		GameServer.Account account = InVillageWith( 100, 10000 );
		int items = account.Inventory.Count;

		GameSession.Click( GACHA_ROW );
		WaitShown( BOARD + "GachaExpectancyItem(Clone)3_2" );
		Assert.Equal( "[FFFFFF]30[-]", Text( "GachaStoreUI/Main_Root/LabelCost" ) );
		Assert.Equal( "1,000", Text( "GachaStoreUI/Main_Root/LabelResetValue" ) );
		// Group 1's first slot is 500 gold (the gacha table's first row).
		Assert.Equal( "500", Text( BOARD + "GachaExpectancyItem(Clone)0_0/Count" ) );

		DnItemNet[] board = Enumerable.Range( 0, 12 ).Select( i => Task<GachaTask>.Instance.GetExpectancyItem( i / 4, i % 4 ) ).ToArray();
		short keys = Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.KEY );
		int star = account.Star;
		int mark = GameSession.LogMark;
		GameSession.Click( "GachaStoreUI/Main_Root/Button_Start" );
		Assert.Equal( GachaStoreUI.GachaEffectPhase.SelectGroup, GachaStoreUI.Instance.phase );
		GameSession.StepUntil( () => GachaStoreUI.Instance.phase == GachaStoreUI.GachaEffectPhase.None );

		// The reply names the group and slot drawn (GachaTask logs them): that place of the board is
		// what was won. The price left the wallet on both sides.
		string DRAWN = "[GACHA] RESULT : " + (int)DnProtocol.eResult.SUCCESS + " ";
		string line = GameSession.LogSince( mark ).First( l => l.Contains( DRAWN ) );
		string[] drawn = line.Substring( line.IndexOf( DRAWN ) + DRAWN.Length ).Split( '/' );
		DnItemNet won = board[int.Parse( drawn[0] ) * 4 + int.Parse( drawn[1] )];
		Assert.Equal( 70, account.ChargeCash );
		Assert.Equal( account.ChargeCash + account.GameCash, Task<PlayerTask>.Instance.Inventory.Cash );
		Assert.Equal( account.Gold, Task<PlayerTask>.Instance.Inventory.Gold );
		Assert.Equal( account.Star, Task<PlayerTask>.Instance.Inventory.Star );
		if( won.ItemID != 0 )
		{
			DnItemNet got = account.Inventory.Single( i => i.ItemID == won.ItemID );
			Assert.Equal( items + 1, account.Inventory.Count );
			Assert.NotNull( Task<PlayerTask>.Instance.Inventory.GetFindItemUniqueID( got.SerialID ) );
			Assert.True( MonoSingleton<UIManager>.instance.IsActiveUI( UIList.GetItemUI ) );
			// The line names the item won (an XMLString line, shown as its text).
			Assert.Equal( "You got " + Task<PlayerTask>.Instance.Inventory.GetFindItemUniqueID( got.SerialID ).m_szItemName + "!", Text( "LineMessage/UILabel" ) );
			DropGetItemUI();
		}
		else
		{
			// A wealth: its kind (gold, stones, keys, stars) grew by its amount, and nothing else.
			long[] grown = { account.Gold - 10000, account.GameCash, Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.KEY ) - keys, account.Star - star };
			Assert.Equal( Enumerable.Range( 1, 4 ).Select( kind => kind == won.Seed ? won.SerialID : 0L ), grown );
			Assert.Equal( items, account.Inventory.Count );
			Assert.Equal( string.Format( "You got Gold {0:#,0}!", won.SerialID ), Text( "LineMessage/UILabel" ) );
		}

		// A renewal for 1,000 gold: a new board from a new seed.
		int seed = account.GachaRandomSeed;
		long gold = account.Gold;
		GameSession.Click( "GachaStoreUI/Main_Root/Button_Renew" );
		GameSession.StepUntil( () => Task<GachaTask>.Instance.GetSeed() != seed );
		Assert.Equal( account.GachaRandomSeed, Task<GachaTask>.Instance.GetSeed() );
		Assert.Equal( gold - 1000, account.Gold );
		Assert.Equal( account.Gold, Task<PlayerTask>.Instance.Inventory.Gold );
		GameSession.StepUntil( () => GachaStoreUI.Instance.phase == GachaStoreUI.GachaEffectPhase.None );

		GameSession.Click( "GachaStoreUI/Main_Root/Close" );
		GameSession.StepUntil( () => !GameSession.IsShown( "GachaStoreUI/Main_Root" ) );
	}

	// The box for too little is open, names the wealth and price, and nothing was bought.
	static void AssertTooLittle( string wealth, string price )
	{
		WaitShown( "CashStoreNotEnoughMessageBox/Button_OK" );
		Assert.Equal( wealth, Text( "CashStoreNotEnoughMessageBox/Title" ) );
		Assert.Equal( price, Text( "CashStoreNotEnoughMessageBox/Value" ) );
	}

	[Fact]
	public void EachPurchaseTheWalletCannotPay_ShowsTheBox_WhoseButtonLeadsToTheStore()
	{
		GameServer.Account account = InVillageWith( 0, 0 );
		int open = MonoSingleton<UIManager>.instance.OpenCount();

		// Gold for dragon stones without the stones: OK leads to the dragon stone tab.
		GameSession.Click( "HUD_GoldCash/Button_Gold" );
		GameSession.Click( "GoldBuyUI/Button_Buy" );
		AssertTooLittle( "Cash", "10" );
		GameSession.Click( "CashStoreNotEnoughMessageBox/Button_OK" );
		WaitShown( GRID + "CashStoreItem(Clone)50002" );
		GameSession.StepUntil( () => !GameSession.IsShown( "CashStoreNotEnoughMessageBox/Button_OK" ) );

		// The cash store's gold pack.
		GameSession.Click( GRID + "CashStoreItem(Clone)50001" );
		AssertTooLittle( "Cash", "20" );
		GameSession.Click( "CashStoreNotEnoughMessageBox/Button_Cancel" );
		Assert.False( GameSession.IsShown( "GoldCash_addUI_01/Button_OK" ) );

		// A good for gold: OK leads to the gold buying screen.
		GameSession.Click( "ShopUI/ShopMainTab/ShopTabItem(Clone)3" );
		WaitShown( GRID + "ShopMarketStoreItem(Clone)50003" );
		GameSession.Click( GRID + "ShopMarketStoreItem(Clone)50003" );
		Assert.False( CashStoreUI.Instance.m_kSelectMarketStoreItem.BuyStateCheck() );
		AssertTooLittle( "Gold", "1,500" );
		GameSession.Click( "CashStoreNotEnoughMessageBox/Button_OK" );
		Assert.Equal( "Gold", Text( "GoldBuyUI/Title" ) );
		GameSession.Click( "GoldBuyUI/Button_Cancel" );

		// The market's reset.
		GameSession.Click( "ShopUI/ShopMainTab/ShopTabItem(Clone)2" );
		WaitShown( "ShopUI/ShopSubTab/BlackMarket/Button_Renewal" );
		GameSession.Click( "ShopUI/ShopSubTab/BlackMarket/Button_Renewal" );
		AssertTooLittle( "Cash", "10" );
		GameSession.Click( "CashStoreNotEnoughMessageBox/Button_Cancel" );
		CloseShop();

		// The gacha store's draw and renewal.
		GameSession.Click( GACHA_ROW );
		WaitShown( "GachaStoreUI/Main_Root/Button_Start" );
		GameSession.Click( "GachaStoreUI/Main_Root/Button_Start" );
		AssertTooLittle( "Cash", "30" );
		GameSession.Click( "CashStoreNotEnoughMessageBox/Button_Cancel" );
		GameSession.Click( "GachaStoreUI/Main_Root/Button_Renew" );
		AssertTooLittle( "Gold", "1,000" );
		GameSession.Click( "CashStoreNotEnoughMessageBox/Button_Cancel" );
		Assert.Equal( GachaStoreUI.GachaEffectPhase.None, GachaStoreUI.Instance.phase );
		GameSession.Click( "GachaStoreUI/Main_Root/Close" );
		GameSession.StepUntil( () => !GameSession.IsShown( "GachaStoreUI/Main_Root" ) );

		GameSession.Step( 30 );
		Assert.Equal( 0, account.ChargeCash );
		Assert.Equal( 0, account.Gold );
		Assert.Empty( account.Inventory );
		Assert.True( account.ItemStoreUpdateTime > 0 && account.WealthInfos.All( w => w.m_nRepeatCnt == 0 ) );
		GameSession.StepUntil( () => MonoSingleton<UIManager>.instance.OpenCount() == open );
	}

	[Fact]
	public void AFullBag_StopsABuyAndADraw()
	{
		GameServer.Account account = InVillageWith( 100, 10000, 0 );

		GameSession.Click( "HUD_GoldCash/Button_Star" );
		WaitShown( GRID + "ShopMarketStoreItem(Clone)50003" );
		GameSession.Click( GRID + "ShopMarketStoreItem(Clone)50003" );
		Assert.False( CashStoreUI.Instance.m_kSelectMarketStoreItem.BuyStateCheck() );
		Assert.Equal( "Your bag is full.", Text( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		CloseShop();

		GameSession.Click( GACHA_ROW );
		WaitShown( "GachaStoreUI/Main_Root/Button_Start" );
		GameSession.Click( "GachaStoreUI/Main_Root/Button_Start" );
		Assert.StartsWith( "Your bag is full.", Text( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		GameSession.Click( "GachaStoreUI/Main_Root/Close" );
		GameSession.StepUntil( () => !GameSession.IsShown( "GachaStoreUI/Main_Root" ) );

		Assert.Equal( 100, account.ChargeCash );
		Assert.Equal( 10000, account.Gold );
		Assert.Empty( account.Inventory );
	}
}
