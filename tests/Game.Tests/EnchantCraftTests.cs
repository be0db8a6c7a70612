/*
 * Tests that drive the game client through its own screens, with button clicks, bag taps and
 * drags, and then check both the server account and the client's copy of the items. Each test
 * seeds a new account before it logs in, using OpenCharInfo or InVillageWith. It sets
 * Server.Settings.UpgradeRollSeed through Seed so that the next upgrade roll succeeds or fails on
 * purpose, and it ends with CloseAll so the next test starts from the bare village. Gold checks
 * assume an account starts with 10000, as the arithmetic in every test shows. The server is static
 * shared state, so a seed set in one test stays in place until another test replaces it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The item upgrades from the character screen (enchant, grade upgrade, sockets and gems, runes) and
/// the workshop (crafting, breaking up), against the items the stand-in keeps: a Knight Sword (100001:
/// enchants to +3 by Enchant Shards, 10 exp each, opens 2 sockets for 50 dragon stones each, upgrades
/// to a Hero Sword for 3 shards and 500 gold), Rubies (100005) that fit it, a rune plate (100007) that
/// makes a Fire Rune (100008) from 2 shards and 200 gold. Rolls follow the stand-in's UpgradeRollSeed.
/// </summary>
public class EnchantCraftTests
{
	const int SWORD = 100001, HERO_SWORD = 100002, SHARD = 100003, STONE = 100004, RUBY = 100005, BRIGHT_RUBY = 100006, PLATE = 100007, RUNE = 100008, HELMET = 40003;

	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	// A seed whose first roll (Random(seed).Next(10000), the stand-in's) falls from lo up to hi; not
	// the seed set now, whose rolls would go on rather than start again.
	static int Seed( int lo, int hi )
	{
		// The search starts at 1 and returns the first match, so the same range always gives the
		// same seed. It never stops if no seed other than the current one rolls inside the range.
		for( int s = 1; ; ++s )
		{
			int roll = new System.Random( s ).Next( 10000 );
			// Rolls run over 0 to 9999, and hi is exclusive. For example, Seed(2500, 10000)
			// returns the first seed whose roll is at least 2500.
			if( roll >= lo && roll < hi && s != Server.Settings.UpgradeRollSeed )
				return s;
		}
	}

	// A new account's Warrior in the village with its character screen open; give adds to its bag
	// before it logs in.
	static GameServer.Account OpenCharInfo( System.Action<GameServer.Account> give )
	{
		// The give callback runs before LogIn, so the items are already in the account when the
		// client loads it at login.
		GameServer.Account account = GameSession.InVillage( 1 );
		give( account );
		GameSession.LogIn( account.ID, account.ID );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" ) );
		GameSession.Click( "HUD_LobbyMenuUI/OpenBtn" );
		GameSession.Step( 20 );
		GameSession.Click( "HUD_LobbyMenuUI/Btns/BtnObjs/Button_Char" );
		// The wait ends only when every inventory entry has a visible bag slot. Slot lookups made
		// before that could miss items.
		GameSession.StepUntil( () => Slots().Length == account.Inventory.Count );
		GameSession.Step( 10 );
		return account;
	}

	static InvenItem[] Slots()
	{
		// The list can hold null slots, hidden slots and empty slots; only filled slots that are
		// shown count as the bag.
		return CharInfoUI.Instance.currentInvenList.Where( s => s != null && s.gameObject.activeInHierarchy && s.GetItem() != null ).ToArray();
	}

	static void Tap( int itemID )
	{
		// Tap waits for the item to appear before clicking, because a bag filtered or refreshed
		// after a screen change can lag a few frames. With duplicates it clicks the first matching
		// slot.
		GameSession.StepUntil( () => Slots().Any( s => s.GetItem().m_nClassID == itemID ) );
		GameSession.Click( GameHost.PathOf( Slots().First( s => s.GetItem().m_nClassID == itemID ).gameObject ) );
	}

	// The item screen of a bag item, through its popup.
	static void OpenItemScreen( int itemID )
	{
		// The slot still ticked from an earlier tap takes no second one: another item is looked at first.
		if( !GameSession.IsShown( "ItemInfoPopUI/Button_Info" ) )
		{
			// First() throws if the bag holds only this item, so callers need at least one other
			// item in the bag.
			GameSession.Click( GameHost.PathOf( Slots().First( x => x.GetItem().m_nClassID != itemID ).gameObject ) );
			GameSession.Click( "ItemInfoPopUI/Button_OK" );
			GameSession.Step( 15 );
			Tap( itemID );
		}
		GameSession.Click( "ItemInfoPopUI/Button_Info" );
		GameSession.StepUntil( () => GameSession.IsShown( "ItemInfoUI/BaseButtonGroup/EquipBtn" ) );
	}

	static void Give( GameServer.Account account, int itemID, short count = 1 )
	{
		// Only the server state changes here. The client sees the item after a login or after its
		// bag is refreshed.
		Server.State.AddItem( account, itemID, count );
	}

	static void CloseAll()
	{
		GameSession.Step( 20 );
		GameSession.DismissBoxes();
		// The order matters: result boxes and popups are closed before the screens beneath them. A
		// path that is not shown is skipped, so the list can run after any test.
		foreach( string path in new[] { "CashStoreNotEnoughMessageBox/Button_Cancel", "EnchantResultUI/Button_Close", "ChangedPowerAlramUI/Button_OK", "SuccessInfoPopUI/Button_OK", "CraftResultUI/Button_Close",
			"GemRemoveUI/Button_Close", "ItemUpgrade/Button_Close", "ItemInfoPopUI/Button_OK", "ItemInfoUI/Button_Close", "_EnchantInfo/Button_Cancel", "_EquipGemInfo/Button_Cancel",
			"CharacterInfoUI/Button_Close", "CraftInfoUI/Button_Close", "Craft_MainUI/Button_Close" } )
		{
			if( GameSession.IsShown( path ) )
				GameSession.Click( path );
			GameSession.Step( 15 );
		}
	}

	[Fact]
	public void ShardsEnchantTheSwordForTheirGold_AndTheResultShowsTheNewLevel()
	{
		GameServer.Account account = OpenCharInfo( a => { Give( a, SWORD ); Give( a, SHARD, 6 ); } );
		// The test takes a roll from 2500 up as a plain enchant with no bonus.
		Server.Settings.UpgradeRollSeed = Seed( 2500, 10000 );

		OpenItemScreen( SWORD );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/EnchantBtn" );
		// Once the enchant screen opens, the bag shows only the material that fits, the shard
		// stack, so the slot count drops to 1.
		GameSession.StepUntil( () => GameSession.IsShown( "_EnchantInfo/Button_Enchant" ) && Slots().Length == 1 );
		GameSession.Step( 10 );
		Assert.Equal( "Attack 100", GameSession.LabelText( "_EnchantInfo/DescBefore" ) );
		for( int i = 0; i < 4; ++i )
			Tap( SHARD );
		// Four shards at 20 gold each make 80 gold. The same rate gives 180 for nine shards in the
		// refusal test.
		Assert.Equal( "80", GameSession.LabelText( "_EnchantInfo/NeedGold" ) );
		Assert.Equal( "Attack 110", GameSession.LabelText( "_EnchantInfo/DescAfter" ) );

		GameSession.Click( "_EnchantInfo/Button_Enchant" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnchantResultUI/Success/ValueNextLabel" ) );
		Assert.Equal( "Attack 110", GameSession.LabelText( "EnchantResultUI/Success/ValueNextLabel" ) );
		DnItemNet sword = account.Inventory.Single( i => i.ItemID == SWORD );
		Assert.Equal( 1, sword.Enchant );
		// Four shards at 10 exp each give 40 exp. Level 1 takes 30, which leaves 10 of the 60 that
		// level 2 needs, as the label below shows.
		Assert.Equal( 40, sword.EnchantExp );
		Assert.Equal( 10000 - 80, account.Gold );
		Assert.Equal( 2, account.Inventory.Single( i => i.ItemID == SHARD ).Count );
		GameSession.StepUntil( () => GameSession.LabelText( "_EnchantInfo/Exp" ) == "10 / 60" );

		// The last two shards with a lucky roll: half their exp again as a bonus. The exp counts
		// from level 0, so 70 is short of the 30 and 60 that level 2 wants.
		Server.Settings.UpgradeRollSeed = Seed( 500, 2500 );
		// A few frames pass so the enchant screen settles before the next tap.
		GameSession.Step( 10 );
		Tap( SHARD );
		GameSession.Click( "_EnchantInfo/Button_Enchant" );
		GameSession.StepUntil( () => GameSession.IsShown( "_EnchantInfo/Result" ) && GameSession.LabelText( "_EnchantInfo/Result" ).Contains( "Lucky! +10 bonus exp" ) );
		// The total is 40 + 20 from the last two shards + 10 bonus = 70, which is still under the
		// 30 + 60 = 90 that level 2 needs, so the level stays at 1.
		Assert.Equal( 70, sword.EnchantExp );
		Assert.Equal( 1, sword.Enchant );
		CloseAll();
	}

	[Fact]
	public void TheGradeUpOfAFullyEnchantedSword_MakesItTheRecipesSword()
	{
		// The shards come in twice: they lie in one stack.
		GameServer.Account account = OpenCharInfo( a => { Server.State.AddItem( a, SWORD ).Enchant = 3; Give( a, SHARD, 1 ); Give( a, SHARD, 2 ); } );
		// The serial is read up front because the item ID changes with the upgrade; the serial is
		// used to find the same item afterwards.
		long serial = account.Inventory.Single( i => i.ItemID == SWORD ).SerialID;

		OpenItemScreen( SWORD );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/GradeUpBtn" );
		GameSession.StepUntil( () => GameSession.IsShown( "ItemUpgrade/Button_Upgrade" ) );
		// "3/3" is the count across the one merged stack, made from the shard grants of 1 and 2.
		Assert.Equal( "3/3", GameSession.LabelText( "ItemUpgrade/Mat0/Count" ) );
		Assert.Equal( "500", GameSession.LabelText( "ItemUpgrade/Gold" ) );
		GameSession.Click( "ItemUpgrade/Button_Upgrade" );
		GameSession.StepUntil( () => !GameSession.IsShown( "ItemUpgrade/Button_Upgrade" ) && Slots().Any( i => i.GetItem().m_nClassID == HERO_SWORD ) );

		DnItemNet sword = account.Inventory.Single( i => i.SerialID == serial );
		Assert.Equal( HERO_SWORD, sword.ItemID );
		// The upgrade keeps the item's serial but resets its enchant level from 3 to 0.
		Assert.Equal( 0, sword.Enchant );
		Assert.DoesNotContain( account.Inventory, i => i.ItemID == SHARD );
		// 10000 - 500 gold = 9500.
		Assert.Equal( 9500, account.Gold );
		// The popup shows the sword the upgrade made.
		GameSession.StepUntil( () => GameSession.IsShown( "SuccessInfoPopUI/Group/item_name" ) && GameSession.LabelText( "SuccessInfoPopUI/Group/item_name" ) == "Hero Sword" );
		Assert.Equal( "200", GameSession.LabelText( "SuccessInfoPopUI/Group/status_value" ) );
		Assert.Equal( "Upgraded", GameSession.LabelText( "SuccessInfoPopUI/Group/upgrade_title" ) );
		CloseAll();
	}

	[Fact]
	public void TheSmithsTableEnchantsByAStone_AndTheResultShowsSuccessOrFailure()
	{
		GameServer.Account account = OpenCharInfo( a => { Give( a, SWORD ); Give( a, STONE, 2 ); } );
		// The smith's table opens from the village HUD, so the character screen is closed first.
		CloseAll();
		// This is the client's copy of the sword, kept so the drag can find its slot by UniqueID
		// and so its EnchantCount can be checked at the end.
		DnItem sword = Task<PlayerTask>.Instance.Inventory.GetFindItemItemID( SWORD )[0];

		foreach( bool success in new[] { false, true } )
		{
			// Here a roll under 2000 is taken as success. Failure runs first, so the one success
			// leaves the sword at +1.
			Server.Settings.UpgradeRollSeed = success ? Seed( 0, 2000 ) : Seed( 2000, 10000 );
			GameSession.Click( "HUD_VillageMenuUI/root/Table/Cast" );
			GameSession.StepUntil( () => GameSession.IsShown( "CastUI/Panel" ) );
			// The sword's slot of the bag is dragged onto the table.
			InvenItem slot = InventoryUI.Instance.GetComponentsInChildren<InvenItem>().First( s => s.GetItem() != null && s.GetItem().UniqueID == sword.UniqueID );
			Assert.True( UICamera.Drag( slot.gameObject, GameHost.Find( "CastUI/Panel" ) ) );
			// One frame beyond the drag length lets the drop land on the table.
			GameSession.Step( UICamera.dragFrames + 1 );
			Assert.Equal( "Knight Sword", GameSession.LabelText( "CastUI/EnchantUI/Item_Name_Orig" ) );
			GameSession.Click( "CastUI/EnchantUI/btn_action" );
			// The wait can take up to 600 frames because the result screen plays out before its
			// labels show.
			GameSession.StepUntil( () => GameSession.IsShown( success ? "EnchantResultUI/Success" : "EnchantResultUI/Fail/NextEnchantPoint" ), 600 );
			if( !success )
				Assert.Equal( "+20%", GameSession.LabelText( "EnchantResultUI/Fail/NextEnchantPoint" ) );
			GameSession.Click( "EnchantResultUI/Button_Close" );
			GameSession.Click( "CastUI/Button_Close" );
			// Closing the table can leave the character screen open; it is closed only if it is
			// shown.
			if( GameSession.IsShown( "CharacterUI/Button_Close" ) )
				GameSession.Click( "CharacterUI/Button_Close" );
			GameSession.Step( 10 );
		}

		Assert.Equal( 1, account.Inventory.Single( i => i.ItemID == SWORD ).Enchant );
		Assert.Equal( 1, sword.EnchantCount );
		Assert.DoesNotContain( account.Inventory, i => i.ItemID == STONE );
		// Each cast costs 2 gold whether it succeeds or fails, and each cast uses one of the two
		// stones.
		Assert.Equal( 10000 - 2 - 2, account.Gold );
		CloseAll();
	}

	[Fact]
	public void ARubyGoesIntoTheSwordsOpenSocket()
	{
		// The socket is opened on the server item before login, so the client loads the sword with
		// one free socket.
		GameServer.Account account = OpenCharInfo( a => { Server.State.AddItem( a, SWORD ).SocketCount = 1; Give( a, RUBY ); } );

		OpenItemScreen( SWORD );
		GameSession.Click( "ItemInfoUI/SocketMenu/EquipGem" );
		GameSession.StepUntil( () => GameSession.IsShown( "_EquipGemInfo/EquipGemBtn" ) && Slots().Length == 1 );
		GameSession.Step( 10 );
		GameSession.Click( "_EquipGemInfo/EquipGemBtn" );
		// Clicking with no gem chosen only shows a message box.
		Assert.Equal( "Choose a gem first", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		Tap( RUBY );
		GameSession.Click( "_EquipGemInfo/EquipGemBtn" );
		GameSession.StepUntil( () => account.Inventory.All( i => i.ItemID != RUBY ) && GameSession.IsShown( "EquipGemResultUI" ) );

		Assert.Equal( RUBY, account.Inventory.Single( i => i.ItemID == SWORD ).Gems.Single().GemID );
		// UseSocketCount is checked on the client's copy, to show that the client recorded the
		// filled socket and not just the server.
		Assert.Equal( 1, Task<PlayerTask>.Instance.Inventory.GetFindItemItemID( SWORD )[0].UseSocketCount );
		// The socket shows the ruby; the sword is not worn, so no power changed and no notice shows.
		Assert.Equal( "[59e559]Ruby[-]   [F4FE79][Attack +10][-]", GameSession.LabelText( "_EquipGemInfo/BaseItemInfoSocketUI0/GemName" ) );
		Assert.False( GameSession.IsShown( "ChangedPowerAlramUI" ) );
		CloseAll();
	}

	[Fact]
	public void ASocketOpensForDragonStones_ItsGemsBreakForGold_OrComeBackForDragonStones()
	{
		// The 100 dragon stones are held as GameCash, and one socket costs 50 of them.
		GameServer.Account account = OpenCharInfo( a => { Give( a, SWORD ); a.GameCash = 100; } );
		DnItemNet sword = account.Inventory.Single( i => i.ItemID == SWORD );

		OpenItemScreen( SWORD );
		GameSession.Click( "ItemInfoUI/SocketMenu/AddSocket" );
		Assert.Equal( "50", GameSession.LabelText( "GemRemoveUI/DescValue" ) );
		GameSession.Click( "GemRemoveUI/_OK" );
		// The wait covers both the server item and the client item, so the later checks do not
		// race the reply.
		GameSession.StepUntil( () => sword.SocketCount == 1 && Task<PlayerTask>.Instance.Inventory.GetFindItemItemID( SWORD )[0].SocketCount == 1 );
		Assert.Equal( 50, account.GameCash );
		GameSession.Click( "GemRemoveUI/Button_Close" );

		foreach( string way in new[] { "RemoveGem", "ReturnGem" } )
		{
			// The gem is placed directly on both the server copy and the client copy, so each pass
			// starts with one filled socket and no crafting step is needed.
			sword.Gems = new[] { new DnItemNet.GemInfo { GemID = RUBY } };
			Task<PlayerTask>.Instance.Inventory.GetFindItemItemID( SWORD )[0].mSocketGemList.Add( sword.Gems[0] );
			OpenItemScreen( SWORD );
			GameSession.Click( "ItemInfoUI/SocketMenu/" + way );
			GameSession.Click( "GemRemoveUI/_OK" );
			GameSession.StepUntil( () => sword.Gems.Length == 0 && Task<PlayerTask>.Instance.Inventory.GetFindItemItemID( SWORD )[0].UseSocketCount == 0 );
		}
		// Together the two ways cost 200 gold and 5 dragon stones. Only one ruby is back in the
		// bag, from the way that returns the gem; the other way destroys it.
		Assert.Equal( 10000 - 200, account.Gold );
		Assert.Equal( 45, account.GameCash );
		Assert.Single( account.Inventory, i => i.ItemID == RUBY );
		CloseAll();
	}

	[Fact]
	public void APlateMakesARune_ASlotOpensForGold_AndTheRuneGoesIntoIt()
	{
		GameServer.Account account = OpenCharInfo( a => { Give( a, PLATE ); Give( a, SHARD, 2 ); } );
		GameServer.Character character = account.Characters[0];

		OpenItemScreen( PLATE );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/EquipBtn" );
		// Equipping the plate in the item screen turns it into the rune, using the 2 shards and
		// 200 gold (10000 to 9800).
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.GetItemCount( RUNE ) == 1 );
		Assert.DoesNotContain( account.Inventory, i => i.ItemID == PLATE || i.ItemID == SHARD );
		Assert.Equal( 9800, account.Gold );

		// With no rune slot open the rune goes nowhere, and the screen says so.
		GameSession.Click( "_EquipInfoParent/CharSelectEquipInfo/Btn_EquipRuneInfo" );
		GameSession.Click( "_EquipInfoParent/CharSelectEquipInfo/Btn_EquipItemInfo" );
		GameSession.Step( 20 );
		OpenItemScreen( RUNE );
		Assert.Equal( "Rune", GameSession.LabelText( "ItemInfoUI/SelectItemInfo/ItemTypeName" ) );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/EquipBtn" );
		// Rune slots start closed, so equipping with none open only shows this message.
		Assert.Equal( "No open rune slot is free", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();

		GameSession.Click( "_EquipInfoParent/CharSelectEquipInfo/Btn_EquipRuneInfo" );
		GameSession.Click( "_EquipRuneInfo/Runes/Rune1" );
		// Opening the first rune slot costs 3000 gold (9800 to 6800). Both the server character
		// and the local actor must show it open.
		GameSession.StepUntil( () => character.Runes[0].m_bOpen && DnActor.s_LocalActor.m_lstRune[0].m_bOpen );
		Assert.Equal( 6800, account.Gold );
		GameSession.Click( "_EquipInfoParent/CharSelectEquipInfo/Btn_EquipItemInfo" );
		GameSession.Step( 20 );

		OpenItemScreen( RUNE );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/EquipBtn" );
		// The rune must show in slot 0 on both the server character and the local actor.
		GameSession.StepUntil( () => character.Runes[0].m_nRuneID == RUNE && DnActor.s_LocalActor.m_lstRune[0].m_nRuneID == RUNE );
		Assert.DoesNotContain( account.Inventory, i => i.ItemID == RUNE );
		CloseAll();
	}

	// The workshop from the lobby menu, on its craft screen.
	static void OpenWorkshop()
	{
		GameSession.Click( "HUD_LobbyMenuUI/OpenBtn" );
		GameSession.Step( 20 );
		GameSession.Click( "HUD_LobbyMenuUI/Btns/BtnObjs/Button_Workshop" );
		GameSession.StepUntil( () => GameSession.IsShown( "Craft_MainUI/Button_Craft" ) );
		GameSession.Click( "Craft_MainUI/Button_Craft" );
		GameSession.StepUntil( () => GameSession.IsShown( "CraftInfoUI/CraftUI/CraftButton" ) );
		GameSession.Step( 10 );
	}

	/// <summary>
	/// Unlike OpenCharInfo, no character screen is opened, so the wait is on the client's inventory
	/// list rather than on the bag slots.
	/// </summary>
	static GameServer.Account InVillageWith( System.Action<GameServer.Account> give )
	{
		GameServer.Account account = GameSession.InVillage( 1 );
		give( account );
		GameSession.LogIn( account.ID, account.ID );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" ) );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.GetList().Count == account.Inventory.Count );
		return account;
	}

	[Fact]
	public void TheHelmetBreaksUpIntoShards()
	{
		// No items are granted, so the helmet, sword and dye checked below come from the account
		// that InVillage builds.
		GameServer.Account account = InVillageWith( a => { } );
		OpenWorkshop();

		GameSession.Click( "CraftInfoUI/Tabs/Checkbox_BreakUp" );
		GameSession.Step( 10 );
		// Only what the breakup table names is listed: the helmet, not the sword or the dye.
		Assert.Equal( new[] { HELMET }, CraftInfoUI.Instance.GetBreakUpUI().GetComponentsInChildren<InvenItem>().Where( s => s.GetItem() != null ).Select( s => s.GetItem().m_nClassID ) );
		InvenItem helmet = CraftInfoUI.Instance.GetBreakUpUI().GetComponentsInChildren<InvenItem>().Single( s => s.GetItem() != null && s.GetItem().m_nClassID == HELMET );
		// The slots share one name: the helmet's is touched itself.
		Assert.True( UICamera.Click( helmet.gameObject ) );
		GameSession.Step( 3 );
		// The breakup result is a range, so the check below allows any count from 2 to 4.
		Assert.Equal( "2 ~ 4", CraftInfoUI.Instance.GetBreakUpUI().GetComponentInChildren<BreakResultItem>().transform.Find( "AmountLabel" ).GetComponent<UILabel>().text );
		GameSession.Click( "CraftInfoUI/BreakUpUI/BreakUpButton" );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => GameSession.IsShown( "CraftResultUI/ResultUI_Title_Label" ) );

		Assert.DoesNotContain( account.Inventory, i => i.ItemID == HELMET );
		int shards = account.Inventory.Single( i => i.ItemID == SHARD ).Count;
		Assert.InRange( shards, 2, 4 );
		// The server stack count and the client stack count must agree.
		Assert.Equal( shards, Task<PlayerTask>.Instance.Inventory.GetItemCount( SHARD ) );
		CloseAll();
	}

	[Fact]
	public void TheWorkshopCraftsARubyFromShards_AndAFailedRollMakesNothing()
	{
		GameServer.Account account = InVillageWith( a => Give( a, SHARD, 4 ) );
		OpenWorkshop();

		foreach( bool success in new[] { true, false } )
		{
			// Success runs first and takes a roll from 1000 up to 6000; the failing pass takes a
			// roll from 6000 up.
			Server.Settings.UpgradeRollSeed = success ? Seed( 1000, 6000 ) : Seed( 6000, 10000 );
			// The Ruby recipe tab is found by its label text, because it has no unique path.
			CraftResultTabItem ruby = CraftInfoUI.Instance.GetCraftUI().GetComponentsInChildren<CraftResultTabItem>().Single( t => t.GetComponentInChildren<UILabel>().text == "Ruby" );
			Assert.True( UICamera.Click( ruby.gameObject ) );
			GameSession.Step( 3 );
			Assert.Equal( "Success 50.00%", GameSession.LabelText( "CraftInfoUI/CraftUI/CraftRateLabel" ) );
			GameSession.Click( "CraftInfoUI/CraftUI/CraftButton" );
			if( success )
			{
				// The success popup plays out first, so the wait can take up to 600 frames.
				GameSession.StepUntil( () => GameSession.IsShown( "SuccessInfoPopUI/Group/make_title" ), 600 );
				GameSession.Click( "SuccessInfoPopUI/Button_OK" );
			}
			else
			{
				// A failed craft still uses up its shards and gold.
				GameSession.StepUntil( () => GameSession.IsShown( "CraftResultUI/ResultUI_Info_Label" ) );
				Assert.Equal( "Crafting failed.", GameSession.LabelText( "CraftResultUI/ResultUI_Info_Label" ) );
				GameSession.Click( "CraftResultUI/Button_Close" );
			}
			GameSession.Step( 20 );
		}

		// Two crafts of 2 shards and 300 gold each use all 4 shards and 600 gold, yet only the
		// successful pass adds a ruby.
		Assert.Single( account.Inventory, i => i.ItemID == RUBY );
		Assert.DoesNotContain( account.Inventory, i => i.ItemID == SHARD );
		Assert.Equal( 10000 - 600, account.Gold );
		CloseAll();
	}

	[Fact]
	public void Refused_TooLittleGoldForAnEnchant_AndTooFewDragonStonesForASocket()
	{
		OpenCharInfo( a =>
		{
			Give( a, SWORD );
			Give( a, SHARD, 9 );
			// 100 gold is less than the 180 that nine shards would cost.
			a.Gold = 100;
		} );

		// 9 shards cost 180 gold: the not-enough box shows and nothing is sent.
		OpenItemScreen( SWORD );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/EnchantBtn" );
		GameSession.StepUntil( () => GameSession.IsShown( "_EnchantInfo/Button_Enchant" ) && Slots().Length == 1 );
		GameSession.Step( 10 );
		for( int i = 0; i < 9; ++i )
			Tap( SHARD );
		// The log mark limits the check below to lines written after the click, so nothing logged
		// earlier can count.
		int mark = GameSession.LogMark;
		GameSession.Click( "_EnchantInfo/Button_Enchant" );
		Assert.True( GameSession.IsShown( "CashStoreNotEnoughMessageBox" ) );
		// A refusal made on the client side must not send the enchant request.
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "ENCHANT_ITEM_2" ) );
		GameSession.Click( "CashStoreNotEnoughMessageBox/Button_Cancel" );
		GameSession.Click( "_EnchantInfo/Button_Cancel" );
		GameSession.Step( 20 );

		// No dragon stones for a socket: the screen says so and nothing is sent.
		OpenItemScreen( SWORD );
		GameSession.Click( "ItemInfoUI/SocketMenu/AddSocket" );
		// The account was given no GameCash, so the 50 dragon stones cannot be paid.
		mark = GameSession.LogMark;
		GameSession.Click( "GemRemoveUI/_OK" );
		Assert.Equal( "Not enough dragon stones.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "OPEN_SOCKET" ) );
		GameSession.DismissBoxes();
		// After the message is dismissed, the socket dialog is still open and is closed here.
		GameSession.Click( "GemRemoveUI/Button_Close" );
		CloseAll();
	}
}
