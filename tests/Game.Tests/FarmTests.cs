/*
 * Drives the client's village through its UI against an in-process server and checks both sides
 * after each action: labels, the farm panel's tab and structures on the client, and the account's
 * gold, inventory, workers, works and mail on the server. Each test builds its accounts in
 * Server.State, logs in with LogInVillage, then clicks paths and steps frames until a condition
 * holds. A farm panel is opened by a click, WaitTab waits for its tab, and CloseFarmPanel ends it
 * before the next step opens another. Plant and Sell open and close their own screens, and tests
 * change farm settings before planting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The village's buildings: the building menu, the friend menu and another village's owner card,
/// the farm panel and its tabs, crops and minerals, worker NPCs, decorations and paint, the player
/// exchange and the sky island.
/// </summary>
public class FarmTests
{
	/// <summary>
	/// Accounts, characters, items and mail made through this server's State are what the client
	/// sees once it logs in.
	/// </summary>
	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	/// <summary>
	/// The server's farm settings; tests set a crop's growth Seconds here before planting it, so
	/// the crop ripens at once or not during the test.
	/// </summary>
	static GameServer.FarmSettings Farm
	{
		get { return Server.Settings.Farm; }
	}

	// The farm panel's focused tab once its refresh has run.
	static void WaitTab( FarmTabType.TabType tab )
	{
		// The panel can already be active on a previous tab, so both conditions are needed; the
		// three frames after the match pass before the caller reads rows or labels.
		GameSession.StepUntil( () => FarmBaseUI.Instance.gameObject.activeSelf && FarmBaseUI.Instance.CurrentFocusTab == tab );
		GameSession.Step( 3 );
	}

	static void CloseFarmPanel()
	{
		// Plant, Sell and the next WaitTab start by opening the panel again, so the wait for it to
		// go inactive comes before them.
		GameSession.Click( "FarmBaseUI/Panel_Base/Button_Close" );
		GameSession.StepUntil( () => !FarmBaseUI.Instance.gameObject.activeSelf, 200 );
	}

	static T Structure<T>( DnStructureBase.HouseType type ) where T : DnStructureBase
	{
		// DnNourishBase is looked up as a Nourish structure and every other T as a House; the cast
		// to T throws if the structure found is of another type. Structure<DnStructureBase>(Farm)
		// thus gives the farm house, whose NourishChild holds its fields.
		return (T)DnStructureBase.Find( typeof(T) == typeof(DnNourishBase) ? DnStructureBase.StructureType.Nourish : DnStructureBase.StructureType.House, type );
	}

	// Whether a button at the end of that path takes touches now.
	static bool ButtonShown( string path )
	{
		// A line counts only if it starts with "button " and ends with "/" plus the whole path, so
		// "Table/Farm" matches ".../root/Table/Farm" and not a longer last segment; unlike
		// IsShown, this reports whether the button takes touches.
		return GameSession.Host.Show().Any( l => l.StartsWith( "button " ) && l.EndsWith( "/" + path ) );
	}

	// A new account with a character and the items given, logged in and standing in its village.
	static GameServer.Account InFarmVillage( params int[] items )
	{
		string id = GameSession.NewId( "farm" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Fm" ) );
		Server.State.CreateCharacter( account, 1 );
		// Items are added on the server before login, so the client's inventory holds them from
		// the start.
		foreach( int item in items )
			Server.State.AddItem( account, item );
		return LogInVillage( account, id );
	}

	// Logs the account in and waits until its village stands.
	static GameServer.Account LogInVillage( GameServer.Account account, string password )
	{
		GameSession.LogIn( account.ID, password );
		// Besides the scene and the Farm button, the client's structure count must equal the
		// server village's and its first structure must be findable by unique, so tests can click
		// houses by name right after.
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_VillageMenuUI/root/Table/Farm" )
			&& DnStructureBase.GetStructures().Count == account.Village.Structures.Count && DnStructureBase.Find( (int)account.Village.Structures[0].m_nStructureUnique ) != null );
		// Ten more frames pass before the caller acts.
		GameSession.Step( 10 );
		return account;
	}

	[Fact]
	public void TheBuildingMenu_ShowsTheRowsTheTableLets_EachCallingItsHandler()
	{
		InFarmVillage();

		// Each row's UIButtonMessage calls "OnClick" plus the row's own name.
		foreach( string type in new[] { "Deco", "Cast", "Farm", "Gacha", "Exchange" } )
			Assert.Equal( "OnClick" + type, GameHost.Find( "HUD_VillageMenuUI/root/Table/" + type ).GetComponent<UIButtonMessage>().functionName );
		// Event needs village level 5; PvP never shows.
		Assert.False( GameSession.IsShown( "HUD_VillageMenuUI/root/Table/Event" ) );
		Assert.False( GameSession.IsShown( "HUD_VillageMenuUI/root/Table/PVP" ) );
		Assert.Equal( "Exchange", GameSession.LabelText( "HUD_VillageMenuUI/root/Table/Exchange/Label" ) );

		// Deco opens the farm panel on its Market tab with the job center as the panel's
		// structure.
		GameSession.Click( "HUD_VillageMenuUI/root/Table/Deco" );
		WaitTab( FarmTabType.TabType.Market );
		Assert.Equal( DnStructureBase.HouseType.JobCenter, FarmBaseUI.Instance.mStructure.houseType );
		CloseFarmPanel();

		// The smith's casting table beside the bag.
		GameSession.Click( "HUD_VillageMenuUI/root/Table/Cast" );
		// Cast opens the character UI on its inventory page beside CastUI; each has its own close
		// button, and both are shut.
		Assert.True( GameSession.IsShown( "CharacterUI/InventoryPage" ) );
		GameSession.Click( "CastUI/Button_Close" );
		GameSession.Click( "CharacterUI/Button_Close" );
		Assert.False( GameSession.IsShown( "CastUI" ) );
		Assert.False( GameSession.IsShown( "CharacterUI" ) );
	}

	[Fact]
	public void AnotherVillage_ReachedFromALettersSender_ShowsItsOwnersCard_InPlaceOfTheBuildingMenu()
	{
		// An account the player knows: it has asked to be the player's friend, and written.
		GameServer.Account other = Server.State.CreateAccount( GameSession.NewId( "host" ), "x", GameSession.NewId( "Ho" ) );
		Server.State.CreateCharacter( other, 2 );
		string id = GameSession.NewId( "visit" );
		GameServer.Account mine = Server.State.CreateAccount( id, id, GameSession.NewId( "Vi" ) );
		Server.State.CreateCharacter( mine, 1 );
		mine.Followers.Add( other.AccountUnique );
		GameServer.PostMail letter = new GameServer.PostMail();
		letter.PostType = (byte)DnPost.ePOST_TYPE.NORMAL;
		letter.Category = letter.PostType;
		letter.SenderAccountUnique = other.AccountUnique;
		letter.SenderNickName = other.NickName;
		letter.Message = "Come and see";
		// SendTime is taken from the server's own clock, ServerState.Now, less 60.
		letter.SendTime = GameServer.ServerState.Now - 60;
		Server.State.SendMail( mine, letter );
		LogInVillage( mine, id );

		// The letter's sender links to the account's card, whose visit button leads to its village.
		GameSession.Click( "HUD_GoldCash/Button_Mail" );
		// Only one letter was sent, so the first row, Post_0000, is it.
		GameSession.StepUntil( () => GameSession.IsShown( "PostUI/List/Grid/Post_0000" ) );
		GameSession.Step( 3 );
		GameSession.Click( "PostUI/List/Grid/Post_0000" );
		GameSession.StepUntil( () => GameSession.IsShown( "PostDetailInfoUI/Hyperlink" ) );
		GameSession.Click( "PostDetailInfoUI/Hyperlink" );
		GameSession.StepUntil( () => GameSession.IsShown( "MushroomFriendUI/Panel/Table/" + other.AccountUnique ) );
		GameSession.Click( "MushroomFriendUI/Button_Visit" );
		// Friend_MessageBox confirms the visit before the village changes.
		GameSession.Click( "Friend_MessageBox/Button" );
		// The current village's owner is checked through VillageTask; the other village's first
		// structure may appear only later, hence the second wait.
		GameSession.StepUntil( () => Task<VillageTask>.Instance.CurrentVillageAccountUnique == other.AccountUnique && GameSession.IsShown( "HUD_OtherVillage_PlayerInfoUI" ) );
		GameSession.StepUntil( () => DnStructureBase.Find( (int)other.Village.Structures[0].m_nStructureUnique ) != null );

		// While visiting, the player's own farm menu and the friend menu's mail button take no
		// touches, though they may still be drawn.
		Assert.False( ButtonShown( "HUD_VillageMenuUI/root/Table/Farm" ) );
		Assert.False( ButtonShown( "HUD_FriendMenuUI/Button_Mail/Background" ) );
		// The owner card's name can fill after the card appears, so it is waited for and not
		// asserted at once.
		GameSession.StepUntil( () => GameSession.LabelText( "HUD_OtherVillage_PlayerInfoUI/Label_Name" ) == other.NickName );
		// The other account's character was made with class 2, whose job label reads Archer.
		Assert.Equal( "Archer", GameSession.LabelText( "HUD_OtherVillage_PlayerInfoUI/Label_Job" ) );

		// The mailbox, which outlives the scene load, is closed.
		GameSession.Click( "PostUI/Button_Back" );
		// Waits until the UI manager has nothing open.
		GameSession.StepUntil( () => MonoSingleton<UIManager>.instance.OpenCount() == 0 );
	}

	[Fact]
	public void TheCharacterRoom_ListsTheCharacters_AndItsExtensionMakesAnother()
	{
		// A Warrior at its class's top level, whose next row is the next class's level 1.
		string id = GameSession.NewId( "farm" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Fm" ) );
		// With this Exp the character room's ExpLabel is expected to read 0%.
		Server.State.CreateCharacter( account, 1, 10 ).Exp = 3300;
		LogInVillage( account, id );

		// The smith's house opens on its workers' tab.
		GameSession.Click( "House_80003" );
		// House_80003's panel opens on the worker list, titled Workers.
		WaitTab( FarmTabType.TabType.NpcList );
		Assert.Equal( "Workers", GameSession.LabelText( "FarmBaseUI/Panel_Base/Label_Title" ) );
		CloseFarmPanel();

		// House_80005 opens the character list, whose rows are named by class, here Warrior.
		GameSession.Click( "House_80005" );
		WaitTab( FarmTabType.TabType.CharacterList );
		Assert.True( GameSession.IsShown( "UIGrid_big/Warrior/Level" ) );
		Assert.Equal( "0%", GameSession.LabelText( "UIGrid_big/Warrior/ExpLabel" ) );

		// Its information: the equip camera comes to it with its equipment, and closing goes back
		// to the room's camera and list.
		GameSession.Click( "UIGrid_big/Warrior" );
		GameSession.Click( "UIGrid_big/Warrior/Select/Button_Detail" );
		GameSession.StepUntil( () => GameSession.IsShown( "CharacterItemSlotUI/Panel/ItemSlot_Weapon" ) );
		Assert.True( DnCamera.IsActive<DnEquipViewCamera>() );
		GameSession.Click( "CharacterUI/Button_Close" );
		WaitTab( FarmTabType.TabType.CharacterList );
		Assert.True( DnCamera.IsActive<DnRestAreaCamera>() );
		Assert.False( GameSession.IsShown( "CharacterItemSlotUI/Panel" ) );

		// On the character list tab Btn_AddExtension leads to character creation, where on the
		// worker list it asks for a worker contract.
		GameSession.Click( "FarmBaseUI/Panel_Base/Btn_AddExtension" );
		GameSession.StepUntil( () => Application.loadedLevelName == "CharCreateScene" && GameSession.IsShown( "CharacterCreateUI/Classes/Class2" ) );
		GameSession.Click( "CharacterCreateUI/Classes/Class2" );
		GameSession.Click( "CharacterCreateUI/Button_Create" );
		// Back in the village, the client must count two made characters and show the second
		// character's touch spot before the server's count is checked.
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && Task<PlayerTask>.Instance.CreateCharacterCount == 2 && GameSession.IsShown( "LobbyCharInfo/CharTouch1" ) );

		Assert.Equal( 2, account.CharacterCount );
	}

	[Fact]
	public void ACrop_IsPlanted_Grows_AndItsHarvestComesIntoTheInventory()
	{
		GameServer.Account account = InFarmVillage();
		// One second of growth lets the crop ripen within the test.
		Farm.Crops[80201].Seconds = 1;

		GameSession.Click( "HUD_VillageMenuUI/root/Table/Farm" );
		WaitTab( FarmTabType.TabType.GrowMineral );
		GameSession.Click( "UIGrid_big/80201" );
		GameSession.Click( "ElementInfoUI/Button_Grow" );
		// The farm house's first field is the one the planted crop goes to.
		DnNourishBase field = Structure<DnStructureBase>( DnStructureBase.HouseType.Farm ).NourishChild[0];
		GameSession.StepUntil( () => field.state == DnNourishBase.FSM.GROW );

		// 10000 starting gold less crop 80201's cost of 100 leaves 9900, on the server and on the
		// client alike.
		Assert.Equal( 9900, account.Gold );
		Assert.Equal( 9900, Task<PlayerTask>.Instance.Inventory.Gold );
		Assert.Equal( 80201, field.PossibleGrowElement.ElementID );
		CloseFarmPanel();

		// Ripe once its time is up; a touch takes it in.
		GameSession.StepUntil( () => field.IsRipe );
		GameSession.Click( field.gameObject.name );
		GameSession.StepUntil( () => field.state == DnNourishBase.FSM.IDLE );

		// The harvest of crop 80201 is three of item 80402, on the client and the server, and the
		// finished work leaves the village's Works list.
		Assert.Equal( 3, Task<PlayerTask>.Instance.Inventory.GetItemCount( 80402 ) );
		Assert.Contains( account.Inventory, i => i.ItemID == 80402 && i.Count == 3 );
		Assert.Empty( account.Village.Works );
	}

	[Fact]
	public void AFullFarmOpensNoField_AndAnUnripeFieldIsNotHarvested()
	{
		string id = GameSession.NewId( "full" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Fu" ) );
		Server.State.CreateCharacter( account, 1 );
		// With the one worker a new account starts with (1/3 slots), these two make three, so
		// three crops can grow at once.
		Server.State.AddWorkerNpc( account, 80301, WorkerNpcNet.eBORN_TYPE.BUY );
		Server.State.AddWorkerNpc( account, 80301, WorkerNpcNet.eBORN_TYPE.BUY );
		LogInVillage( account, id );
		// 600 seconds keeps every field growing for the rest of the test.
		Farm.Crops[80203].Seconds = 600;

		// Plant's own wait for gold below 10000 passes at once after the first planting, so each
		// pass also waits for the server's works and the client's growing fields to reach i.
		for( int i = 1; i <= 3; ++i )
		{
			Plant( 80203 );
			GameSession.StepUntil( () => account.Village.Works.Count == i && Structure<DnStructureBase>( DnStructureBase.HouseType.Farm ).NourishChild.Count( n => n.state == DnNourishBase.FSM.GROW ) == i );
		}
		// Three plantings of 80203 cost 600 in all: 10000 less 3 × 200 is 9400.
		Assert.Equal( 9400, account.Gold );

		// Every field grows: the farm button opens none.
		GameSession.Click( "HUD_VillageMenuUI/root/Table/Farm" );
		GameSession.Step( 10 );
		// With every field growing, the panel never becomes active.
		Assert.False( FarmBaseUI.Instance.gameObject.activeSelf );

		// A touch on a field whose time is not up takes nothing in.
		DnNourishBase field = Structure<DnStructureBase>( DnStructureBase.HouseType.Farm ).NourishChild[0];
		GameSession.Click( field.gameObject.name );
		GameSession.Step( 30 );
		Assert.Equal( DnNourishBase.FSM.GROW, field.state );
		Assert.Equal( 0, Task<PlayerTask>.Instance.Inventory.GetItemCount( 80404 ) );
		Assert.Equal( 3, account.Village.Works.Count );
	}

	[Fact]
	public void ACropDearerThanTheGoldHeld_IsNotPlanted()
	{
		string id = GameSession.NewId( "poor" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Pf" ) );
		Server.State.CreateCharacter( account, 1 );
		// 250 gold is less than crop 80202's price, so the server refuses it and neither gold nor
		// works change.
		account.Gold = 250;
		LogInVillage( account, id );

		GameSession.Click( "HUD_VillageMenuUI/root/Table/Farm" );
		WaitTab( FarmTabType.TabType.GrowMineral );
		GameSession.Click( "UIGrid_big/80202" );
		GameSession.Click( "ElementInfoUI/Button_Grow" );
		GameSession.Step( 20 );

		Assert.Equal( "You do not have enough gold.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		Assert.Equal( 250, account.Gold );
		Assert.Empty( account.Village.Works );
		GameSession.DismissBoxes();
		CloseFarmPanel();
	}

	// The row of the grid whose component is T and that matches.
	static GameObject Row<T>( System.Func<T, bool> match ) where T : Component
	{
		// Only rows active in the hierarchy count, so rows of hidden pages do not match; the first
		// match or null is returned, and ClickRow asserts it is not null.
		return Object.FindObjectsOfType<T>().Where( c => c.gameObject.activeInHierarchy && match( c ) ).Select( c => c.gameObject ).FirstOrDefault();
	}

	// A row just made starts (its check box takes its receiver) in the next frame.
	static void ClickRow( GameObject row )
	{
		Assert.NotNull( row );
		// Two frames before the touch let a new row start; two after let the touch's effects show.
		GameSession.Step( 2 );
		Assert.True( UICamera.Click( row ) );
		GameSession.Step( 2 );
	}

	static void Plant( int element )
	{
		GameSession.Click( "HUD_VillageMenuUI/root/Table/Farm" );
		WaitTab( FarmTabType.TabType.GrowMineral );
		GameSession.Click( "UIGrid_big/" + element );
		GameSession.Click( "ElementInfoUI/Button_Grow" );
		// Waits for the client's gold to fall below 10000, which assumes the account starts at
		// 10000; with less the wait ends at once.
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Gold < 10000 );
		CloseFarmPanel();
	}

	[Fact]
	public void AWorker_IsHired_Works_AndIsDismissed()
	{
		GameServer.Account account = InFarmVillage();

		GameSession.Click( "House_80002" );
		WaitTab( FarmTabType.TabType.NpcList );
		// A new account has one worker of three slots.
		Assert.Single( Object.FindObjectsOfType<NpcItem>() );
		Assert.Equal( "1/3", GameSession.LabelText( "FarmBaseUI/Panel_Base/SlotGauge/Slot Number" ) );

		GameSession.Click( "FarmBaseUI/Panel_Base/Btn_AddExtension" );
		// The new account's worker contract, item 80401, is what the extension asks for and uses
		// up.
		Assert.Equal( "Worker Contract x 1", GameSession.LabelText( "NPCMessageBox02/Label_Message" ) );
		GameSession.Click( "NPCMessageBox02/Button_OK" );
		GameSession.StepUntil( () => account.Village.Workers.Count == 2 && Object.FindObjectsOfType<NpcItem>().Length == 2 );
		GameSession.Step( 3 );
		Assert.Equal( "2/3", GameSession.LabelText( "FarmBaseUI/Panel_Base/SlotGauge/Slot Number" ) );
		Assert.DoesNotContain( account.Inventory, i => i.ItemID == 80401 );
		Assert.Equal( 0, Task<PlayerTask>.Instance.Inventory.GetItemCount( 80401 ) );
		CloseFarmPanel();

		// A crop puts the first idle worker to work; the list tells what it grows.
		Plant( 80202 );
		GameSession.Click( "House_80002" );
		WaitTab( FarmTabType.TabType.NpcList );
		// Only one work exists, so its worker is the one the crop put to work.
		long working = account.Village.Works.Single().m_nWorkerNpcUnique;
		// That worker's row names the crop it grows in its Label_Work.
		Assert.Equal( "Carrot", Row<NpcItem>( n => n.npc.UniqueID == working ).transform.Find( "Label_Work" ).GetComponent<UILabel>().text );

		// The idle one is dismissed, after asking.
		GameObject idle = Row<NpcItem>( n => n.npc.UniqueID != working );
		long idleUnique = idle.GetComponent<NpcItem>().npc.UniqueID;
		// The row is selected first, so Item_Del acts on it; the OK confirms.
		ClickRow( idle );
		GameSession.Click( "FarmBaseUI/Panel_Base/Item_Del" );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => account.Village.Workers.Count == 1 && Object.FindObjectsOfType<NpcItem>().Length == 1 );
		// The dismissed worker is gone from the client's worker manager too.
		Assert.Null( Singleton<DnWorkerNpcMng>.Instance.Find( idleUnique ) );
		CloseFarmPanel();
	}

	[Fact]
	public void AFullVillageEmploysNoMore_AndAWorkingWorkerIsNotDismissed()
	{
		string id = GameSession.NewId( "crew" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Cw" ) );
		Server.State.CreateCharacter( account, 1 );
		Server.State.AddWorkerNpc( account, 80301, WorkerNpcNet.eBORN_TYPE.BUY );
		Server.State.AddWorkerNpc( account, 80301, WorkerNpcNet.eBORN_TYPE.BUY );
		LogInVillage( account, id );
		// 600 seconds keeps the worker busy while the list is checked.
		Farm.Crops[80202].Seconds = 600;
		Plant( 80202 );
		GameSession.StepUntil( () => account.Village.Works.Count == 1 );

		GameSession.Click( "House_80002" );
		WaitTab( FarmTabType.TabType.NpcList );
		Assert.Equal( "3/3", GameSession.LabelText( "FarmBaseUI/Panel_Base/SlotGauge/Slot Number" ) );
		GameSession.Click( "FarmBaseUI/Panel_Base/Btn_AddExtension" );
		// With all three slots filled the OK button takes no touch, so no contract is used.
		Assert.False( GameSession.Host.Click( "NPCMessageBox02/Button_OK" ) );
		GameSession.Click( "NPCMessageBox02/Button_Cancel" );

		long working = account.Village.Works[0].m_nWorkerNpcUnique;
		ClickRow( Row<NpcItem>( n => n.npc.UniqueID == working ) );
		GameSession.Click( "FarmBaseUI/Panel_Base/Item_Del" );
		GameSession.Step( 10 );
		// Deleting a working worker opens no confirm box; all three workers and the contract
		// remain.
		Assert.False( GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.Equal( 3, account.Village.Workers.Count );
		Assert.Contains( account.Inventory, i => i.ItemID == 80401 );
		CloseFarmPanel();
	}

	[Fact]
	public void ADecorationAndAPaint_AreTriedOnTheHouse_BoughtAndOwned()
	{
		GameServer.Account account = InFarmVillage();

		GameSession.Click( "HUD_VillageMenuUI/root/Table/Deco" );
		WaitTab( FarmTabType.TabType.Market );
		GameSession.Click( "UIGrid_big/Flower Pot" );
		GameSession.Click( "UIGrid_big/Flower Pot/Btn_Make" );
		// The Flower Pot tried on shows its 500 gold.
		Assert.Equal( "500", GameSession.LabelText( "HouseDecoButtonUI/Gold_Price" ) );

		GameSession.Click( "UIGrid_Tab/Paint/Checkbox" );
		WaitTab( FarmTabType.TabType.Paint );
		GameSession.Click( "UIGrid_big/Red Paint" );
		Assert.Equal( "Try on", GameSession.LabelText( "UIGrid_big/Red Paint/Btn_Make" ) );
		GameSession.Click( "UIGrid_big/Red Paint/Btn_Make" );
		// Gold_Price sums everything tried on: the Flower Pot's 500 plus the Red Paint's 300 make
		// 800, which is also what 10000 falls to 9200 by.
		Assert.Equal( "800", GameSession.LabelText( "HouseDecoButtonUI/Gold_Price" ) );

		GameSession.Click( "HouseDecoButtonUI/Button_Buy" );
		Assert.Equal( "Flower Pot\nRed Paint", GameSession.LabelText( "HouseDecoBuyUI/Label_Items" ) );
		GameSession.Click( "HouseDecoBuyUI/Button_OK" );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Gold == 9200 );

		GameServer.Account saved = Server.State.FindAccount( account.ID );
		var house = saved.Village.Structures.Single( s => s.m_nClassID == 80002 );
		// The job center, house 80002, stores the pot as part 80601 and the paint as colour 80701
		// in slot 0.
		Assert.Equal( 80601, house.m_nPartID[0] );
		Assert.Equal( 80701, house.m_nColorID[0] );
		DnHouseBase jobCenter = Structure<DnHouseBase>( DnStructureBase.HouseType.JobCenter );
		Assert.Equal( 80601, jobCenter.DecoList[0].decoID );
		// After buying, nothing is left tried on and the price reads 0.
		Assert.Empty( jobCenter.PreviewDecoTargetItemIDs );
		Assert.Equal( "0", GameSession.LabelText( "HouseDecoButtonUI/Gold_Price" ) );
		CloseFarmPanel();
	}

	[Fact]
	public void NothingTriedOnIsNotBought_NorADecorationForMoreCashThanThePlayerHas()
	{
		GameServer.Account account = InFarmVillage();

		GameSession.Click( "HUD_VillageMenuUI/root/Table/Deco" );
		WaitTab( FarmTabType.TabType.Market );
		// Nothing tried on: nothing to buy.
		GameSession.Click( "HouseDecoButtonUI/Button_Buy" );
		Assert.Equal( "Try something on the house first.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();

		GameSession.Click( "UIGrid_big/Statue" );
		GameSession.Click( "UIGrid_big/Statue/Btn_Make" );
		// The Statue costs 30 cash, more than the new account holds, so the buy box never opens.
		Assert.Equal( "30", GameSession.LabelText( "HouseDecoButtonUI/Cash_Price" ) );
		GameSession.Click( "HouseDecoButtonUI/Button_Buy" );

		Assert.Equal( "You do not have enough cash.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		Assert.False( GameSession.IsShown( "HouseDecoBuyUI/Button_OK" ) );
		GameSession.DismissBoxes();
		CloseFarmPanel();
		// No part was added to any structure's second part slot.
		Assert.All( account.Village.Structures, s => Assert.Equal( 0, s.m_nPartID[1] ) );
		Assert.Empty( Structure<DnHouseBase>( DnStructureBase.HouseType.JobCenter ).PreviewDecoTargetItemIDs );
	}

	// Puts part of a stack of the inventory on sale through the sell panel, at a unit price.
	static DnProduct Sell( int itemID, int count, int unitPrice )
	{
		GameSession.Click( "HUD_VillageMenuUI/root/Table/Exchange" );
		GameSession.Click( "ExchangeUI/Tab_Sell" );
		GameSession.StepUntil( () => GameSession.IsShown( "ExchangeSellUI/SellCount" ) );
		// A slot of the item in the bag is dragged onto the panel.
		InvenItem slot = InventoryUI.Instance.GetComponentsInChildren<InvenItem>().First( s => s.GetItem() != null && s.GetItem().m_nClassID == itemID );
		Assert.True( UICamera.Drag( slot.gameObject, GameHost.Find( "ExchangeSellUI/Panel" ) ) );
		// The drop lands only after the drag's frames, hence one more frame than dragFrames.
		GameSession.Step( UICamera.dragFrames + 1 );
		GameSession.Type( "SellInfo_Price/ItemAmount", count.ToString() );
		GameSession.Type( "SellInfo_Price/PriceInput", unitPrice.ToString() );
		// The total label is count × unit price with a thousands separator: 2 × 150 reads "300", 4
		// × 2000 reads "8,000".
		Assert.Equal( string.Format( "{0:#,0}", count * unitPrice ), GameSession.LabelText( "SellInfo_Price/Label_Gold" ) );
		GameSession.Click( "ExchangeSellUI/SellInfo_Price/Button_Sell" );
		GameSession.StepUntil( () => GameSession.IsShown( "ExchangeCompleteRegisterUI/Button_Sale" ) );

		// The notice leads to the player's own products.
		GameSession.Click( "ExchangeCompleteRegisterUI/Button_Sale" );
		// The first active row of the player's own products is taken, so the seller is expected to
		// have only this one on sale.
		GameSession.StepUntil( () => Row<ExchangeItem>( e => true ) != null );
		DnProduct product = Row<ExchangeItem>( e => true ).GetComponent<ExchangeItem>().product;
		GameSession.Click( "ExchangeUI/Button_Close" );
		return product;
	}

	// Opens the products on sale and the details of one.
	static void OpenProduct( long productID )
	{
		GameSession.Click( "HUD_VillageMenuUI/root/Table/Exchange" );
		// The list may fill after it opens, so the row with this product's id is waited for.
		GameSession.StepUntil( () => Row<ExchangeItem>( e => e.product.m_nProductID == productID ) != null );
		ClickRow( Row<ExchangeItem>( e => e.product.m_nProductID == productID ) );

		Assert.True( GameSession.IsShown( "ExchangeDetailInfoUI/Button_Buy" ) );
	}

	[Fact]
	public void AProductOfOneAccount_IsBoughtByAnother_TheItemAndTheGoldChangingHands()
	{
		GameServer.Account seller = InFarmVillage();
		Server.State.AddItem( seller, 80403, 5 );
		LogInVillage( seller, seller.ID );

		DnProduct product = Sell( 80403, 2, 150 );
		// The product's sell price is the total, 2 × 150 = 300.
		Assert.Equal( 300, product.m_nSellPrice );
		// Five held less two put on sale leaves three, on the client and the server.
		Assert.Equal( 3, Task<PlayerTask>.Instance.Inventory.GetItemCount( 80403 ) );
		Assert.Equal( 3, seller.Inventory.Single( i => i.ItemID == 80403 ).Count );

		GameServer.Account buyer = InFarmVillage();
		OpenProduct( product.m_nProductID );
		Assert.Equal( "300", GameSession.LabelText( "ExchangeDetailInfoUI/Label_Gold" ) );
		Assert.Equal( seller.NickName, GameSession.LabelText( "ExchangeDetailInfoUI/SellerName" ) );
		GameSession.Click( "ExchangeDetailInfoUI/Button_Buy" );
		GameSession.StepUntil( () => GameSession.IsShown( "ExchangeCompleteBuyCancelUI/Button_OnMail" ) );

		// The buyer's 10000 less the price of 300 leaves 9700.
		Assert.Equal( 9700, buyer.Gold );
		Assert.Equal( 9700, Task<PlayerTask>.Instance.Inventory.Gold );
		// Neither side is paid directly: the items go to the buyer and the gold to the seller by
		// mail.
		Assert.Contains( buyer.Mails, m => m.Item != null && m.Item.ItemID == 80403 && m.Item.Count == 2 );
		Assert.Contains( seller.Mails, m => m.Gold == 300 );
		Assert.DoesNotContain( Server.State.ExchangeListings, l => l.Product.m_nProductID == product.m_nProductID );
		Assert.Null( Row<ExchangeItem>( e => e.product.m_nProductID == product.m_nProductID ) );
		// The buyer's mail button counts the one new letter.
		GameSession.StepUntil( () => GameSession.IsShown( "HUD_FriendMenuUI/Button_Mail/AlarmPoint" ) && GameSession.LabelText( "HUD_FriendMenuUI/Button_Mail/AlarmPoint/Point" ) == "1" );

		// Its mail button leads to the post box.
		GameSession.Click( "ExchangeCompleteBuyCancelUI/Button_OnMail" );
		// Button_OnMail opens the farm panel on its PostRead tab.
		WaitTab( FarmTabType.TabType.PostRead );
		CloseFarmPanel();
	}

	[Fact]
	public void TooLittleGoldBuysNothing_AndACancelledProductComesBack()
	{
		GameServer.Account seller = InFarmVillage();
		Server.State.AddItem( seller, 80404, 4 );
		LogInVillage( seller, seller.ID );
		// Four at 2000 each make 8000, far more than the buyer's 1000.
		DnProduct product = Sell( 80404, 4, 2000 );

		// Too little gold: the box says so and the product leaves the list shown.
		GameServer.Account poor = Server.State.CreateAccount( GameSession.NewId( "poor" ), "p", GameSession.NewId( "Po" ) );
		Server.State.CreateCharacter( poor, 2 );
		poor.Gold = 1000;
		LogInVillage( poor, "p" );
		OpenProduct( product.m_nProductID );
		GameSession.Click( "ExchangeDetailInfoUI/Button_Buy" );
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.Equal( "You do not have enough gold for this item.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		Assert.Equal( 1000, poor.Gold );
		// After the refused buy the product's row is gone from the list shown.
		Assert.Null( Row<ExchangeItem>( e => e.product.m_nProductID == product.m_nProductID ) );
		GameSession.DismissBoxes();
		GameSession.Click( "ExchangeUI/Button_Close" );

		// The seller takes it off sale from the own list; the item comes back by mail.
		LogInVillage( seller, seller.ID );
		GameSession.Click( "HUD_VillageMenuUI/root/Table/Exchange" );
		GameSession.Click( "ExchangeUI/Tab_OnSale" );
		GameSession.StepUntil( () => Row<ExchangeItem>( e => e.product.m_nProductID == product.m_nProductID ) != null );
		ClickRow( Row<ExchangeItem>( e => e.product.m_nProductID == product.m_nProductID ) );
		// On the seller's own product the buy button reads Cancel Sale.
		Assert.Equal( "Cancel Sale", GameSession.LabelText( "ExchangeDetailInfoUI/Button_Buy/ButtonLabel" ) );
		GameSession.Click( "ExchangeDetailInfoUI/Button_Buy" );
		GameSession.StepUntil( () => GameSession.IsShown( "ExchangeCompleteBuyCancelUI/Button_OK" ) );

		// The cancel notice has no mail button, unlike a purchase's.
		Assert.False( GameSession.IsShown( "ExchangeCompleteBuyCancelUI/Button_OnMail" ) );
		Assert.DoesNotContain( Server.State.ExchangeListings, l => l.Product.m_nProductID == product.m_nProductID );
		Assert.Contains( seller.Mails, m => m.Item != null && m.Item.ItemID == 80404 && m.Item.Count == 4 );
		GameSession.Click( "ExchangeCompleteBuyCancelUI/Button_OK" );
		GameSession.Click( "ExchangeUI/Button_Close" );
	}

	[Fact]
	public void TheSkyIsland_ShowsItsMapAndTheCharacterStrip_AfterItsCameraAnimation_AndBackAsksToQuit()
	{
		GameSession.InVillage( 1, 3 );
		// The second character's unique, to check the strip's selection against.
		long second = Task<PlayerTask>.Instance.listCharacters[1].CharacterUnique;

		// Where the dungeon state machine's "ISLAND" (DungeonClearResultUI.OnGoIsland) leads.
		Application.LoadLevel( "IslandScene" );
		// Waits for the island frame to exist and the main frame to report the island scene.
		GameSession.StepUntil( () => DnIslandFrame.Instance != null && DnMainFrame.sceneType == DnMainFrame.SceneType.Island );

		// While the camera animation runs, back does nothing.
		Assert.True( DnIslandFrame.Instance.AniCam.activeSelf );
		GameSession.Host.Key( "Escape" );
		GameSession.Step( 2 );
		Assert.False( GameSession.IsShown( "MessageBoxUI/Panel" ) );

		// The camera animation ends once the map view is the current UI.
		GameSession.StepUntil( () => MonoSingleton<UIManager>.instance.IsCurUI( UIList.SkyIslandUI_MapView ) );
		Assert.False( DnIslandFrame.Instance.AniCam.activeSelf );
		GameSession.Step( 2 );
		// The strip's row named "2" selects listCharacters[1].
		GameSession.Click( "Common_CharSelect_UI/DragPanel/Grid/2" );
		Assert.Equal( second, DnActor.s_CurSeletActor.UniqueID );

		// Over the map view back asks to quit; closed, with nothing open, so does it.
		GameSession.Host.Key( "Escape" );
		GameSession.Step( 2 );
		Assert.Equal( "Quit", GameSession.LabelText( "MessageBoxUI/Panel/Title" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_Cancel" );
		GameSession.Step( 10 );
		GameSession.Click( "SkyIslandUI_MapView/Close" );
		GameSession.Step( 15 );
		Assert.False( MonoSingleton<UIManager>.instance.ContainsStack( UIList.SkyIslandUI_MapView ) );
		// The map view is gone from the stack; back is pressed only once nothing is open and the
		// gauge root shows again.
		GameSession.StepUntil( () => MonoSingleton<UIManager>.instance.OpenCount() == 0 && MonoSingleton<UIManager>.instance.gaugeRoot.activeSelf );
		GameSession.Host.Key( "Escape" );
		GameSession.Step( 2 );
		Assert.True( GameSession.IsShown( "MessageBoxUI/Panel" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_Cancel" );
		GameSession.Step( 10 );
		GameSession.ToLoginScreen();
		// Back at the login, the character strip is no longer shown.
		Assert.False( GameSession.IsShown( "Common_CharSelect_UI" ) );
	}
}
