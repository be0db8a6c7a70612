using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop: its window and tabs, the random market, real-money purchases, buying wealth with
/// dragon stones, VIP grades, the gacha store and the shop's gacha, and the box for too little.
/// </summary>
public class ShopTests
{
	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	// An account with one character and this wallet, logged in and standing in the village.
	static GameServer.Account InVillageWith( int cash, long gold = 10000, short star = 0 )
	{
		string id = GameSession.NewId( "shop" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Sh" ) );
		account.ChargeCash = cash;
		account.Gold = gold;
		account.Star = star;
		Server.State.CreateCharacter( account, 1 );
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
	public void G1_TheHeartAndCashButtons_OpenTheShop_AndEachTabShowsItsGoods()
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

	static void Dump()
	{
		foreach( string l in GameSession.Host.Show() ) if( !l.Contains( "LobbyCharInfo" ) && !l.Contains( "HUD_LobbyMenuUI" ) ) Console.WriteLine( l );
		foreach( string l in GameSession.Log.Where( l => l.Contains( "Exception" ) ) ) Console.WriteLine( l );
	}
}
