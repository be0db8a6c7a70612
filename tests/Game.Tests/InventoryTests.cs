using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The character screen's items (CharInfoUI from the lobby menu): the bag's grid, putting on and
/// taking off, the item popup and item screen, selling, deleting, a bigger bag, random boxes, dyes,
/// the item ranking and the avatars, against the items the stand-in keeps. A new account's bag holds
/// a Bronze Sword (40001), a Leather Helmet (40003), 2 Red Hair Dyes (40004), 2 Old Chests (40005)
/// 5 Hero Tokens (40006) and a Worker Contract (80401).
/// </summary>
public class InventoryTests
{
	const int SWORD = 40001, STEEL_SWORD = 40002, HELMET = 40003, DYE = 40004, CHEST = 40005, TOKEN = 40006, CONTRACT = 80401;

	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	// A new account's character (a Warrior) in the village, its character screen open; change
	// prepares the account before it logs in.
	static GameServer.Account OpenCharInfo( System.Action<GameServer.Account> change = null )
	{
		// This first login only creates the character. When change is given, the account is edited
		// after this login.
		GameServer.Account account = GameSession.InVillage( 1 );
		if( change != null )
		{
			// The game already holds the account as it was at the first login. LogIn goes through
			// ToLoginScreen, which logs out first, so this second login fetches the edited
			// account.
			change( account );
			GameSession.LogIn( account.ID, account.ID );
			GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" ) );
		}
		// The 20 frames run between opening the menu and clicking Button_Char inside it.
		GameSession.Click( "HUD_LobbyMenuUI/OpenBtn" );
		GameSession.Step( 20 );
		GameSession.Click( "HUD_LobbyMenuUI/Btns/BtnObjs/Button_Char" );
		// Passes the server's count of bag entries, not item amounts. A new account has 6 entries
		// even though the dyes, chests and tokens are stacks.
		WaitGrid( account.Inventory.Count );
		return account;
	}

	// Until the grid lists that many items of the bag and the count label says so.
	static void WaitGrid( int count )
	{
		// The "/" in StartsWith keeps 6 from matching a label such as "60/90". Listed must also
		// agree, because the label and the grid can update on different frames.
		GameSession.StepUntil( () => GameSession.IsShown( "CharacterInfoUI/InvenCountLabel" )
			&& GameSession.LabelText( "CharacterInfoUI/InvenCountLabel" ).StartsWith( count + "/" ) && Listed().Length == count );
		GameSession.Step( 10 );
	}

	static DnItem[] Listed()
	{
		// Skips null slots, inactive slots and slots with no item, so only items the current tab
		// shows are counted.
		return CharInfoUI.Instance.currentInvenList.Where( s => s != null && s.gameObject.activeInHierarchy && s.GetItem() != null ).Select( s => s.GetItem() ).ToArray();
	}

	// Taps the grid's slot of the item.
	static void Tap( int itemID )
	{
		// First throws when no shown slot holds the item, so the item must be visible in the
		// current tab. The click goes through the slot's scene path, like a player's tap.
		InvenItem slot = CharInfoUI.Instance.currentInvenList.First( s => s != null && s.gameObject.activeInHierarchy && s.GetItem() != null && s.GetItem().m_nClassID == itemID );
		GameSession.Click( GameHost.PathOf( slot.gameObject ) );
	}

	// The item screen of a bag item, through its popup.
	static void OpenItemScreen( int itemID )
	{
		// A tap opens the small popup. Its Button_Info opens the full ItemInfoUI, and the wait
		// ends once that screen's buttons exist.
		Tap( itemID );
		GameSession.Click( "ItemInfoPopUI/Button_Info" );
		GameSession.StepUntil( () => GameSession.IsShown( "ItemInfoUI/BaseButtonGroup/EquipBtn" ) );
	}

	// A new item that the account's first character wears.
	static DnItemNet Wear( GameServer.Account account, int itemID )
	{
		// AddItem puts the new item in the bag, so it is moved from Inventory to the first
		// character's Equipment. This changes only the server, and the game sees it at its next
		// login.
		DnItemNet item = Server.State.AddItem( account, itemID );
		account.Inventory.Remove( item );
		account.Characters[0].Equipment.Add( item );
		return item;
	}

	/// <summary>
	/// The HUD shows gold with thousands separators, e.g. 10080 as "10,080".
	/// </summary>
	static string Gold()
	{
		return GameSession.LabelText( "HUD_GoldCash/Button_Gold/Label_Gold" );
	}

	// Closes what a test opened: boxes, popups, the item and ranking screens, the character screen.
	static void CloseAll()
	{
		// Frames first, so replies still on their way arrive before closing. Boxes go next because
		// they may sit over the screens. Screens close innermost first, and each path is clicked
		// only if shown.
		GameSession.Step( 20 );
		GameSession.DismissBoxes();
		foreach( string path in new[] { "ItemInfoPopUI/Button_OK", "ItemRankingUI/Button_Close", "HeroBookInfoUI/Button_Close", "ItemInfoUI/Button_Close", "CharacterInfoUI/Button_Close" } )
		{
			if( GameSession.IsShown( path ) )
				GameSession.Click( path );
			GameSession.Step( 15 );
		}
	}

	[Fact]
	public void TheGridListsTheBag_AndTheTabsAndSortNarrowAndReorderIt()
	{
		// The account is unused here. The grid order depends on the sort, so the IDs are sorted
		// before comparing.
		GameServer.Account account = OpenCharInfo();

		Assert.Equal( "6/90", GameSession.LabelText( "CharacterInfoUI/InvenCountLabel" ) );
		Assert.Equal( new[] { SWORD, HELMET, DYE, CHEST, TOKEN, CONTRACT }, Listed().Select( i => i.m_nClassID ).OrderBy( i => i ) );

		// The second tab narrows the grid to the two equippable items. The first tab brings all 6
		// back.
		GameSession.Click( "CharacterInfoUI/Checkboxes/Checkbox_2" );
		GameSession.StepUntil( () => Listed().Length == 2 );
		Assert.Equal( new[] { SWORD, HELMET }, Listed().Select( i => i.m_nClassID ).OrderBy( i => i ) );

		GameSession.Click( "CharacterInfoUI/Checkboxes/Checkbox_1" );
		GameSession.StepUntil( () => Listed().Length == 6 );
		GameSession.Click( "CharacterInfoUI/Button_SortItems" );
		Assert.Equal( "Grade", GameSession.LabelText( "CharacterInfoUI/Button_SortItems/SortLabel" ) );
		CloseAll();
	}

	[Fact]
	public void EquipPutsTheItemOnForTheServerAndTheSlot_AndTakeOffBringsItBack()
	{
		GameServer.Account account = OpenCharInfo();
		GameServer.Character character = account.Characters[0];
		// The defence value before equipping, compared after putting the helmet on and again after
		// taking it off.
		string defence = GameSession.LabelText( "_EquipInfo/_DetailInfo/DefenceLabel" );

		OpenItemScreen( HELMET );
		Assert.Equal( "Equip", GameSession.LabelText( "ItemInfoUI/BaseButtonGroup/EquipBtn/Label" ) );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/EquipBtn" );
		// Five entries: the helmet leaves the bag for the equipment.
		WaitGrid( 5 );

		Assert.Contains( character.Equipment, i => i.ItemID == HELMET );
		Assert.DoesNotContain( account.Inventory, i => i.ItemID == HELMET );
		// The shown character also wears it, not only the server's record.
		Assert.Equal( HELMET, DnActor.s_LocalActor.PartsBody.GetParts( DnItem.ItemSubType._Helmet ).m_nClassID );
		Assert.NotEqual( defence, GameSession.LabelText( "_EquipInfo/_DetailInfo/DefenceLabel" ) );

		// Tapping the worn slot opens the same item screen, whose button now takes the item off.
		GameSession.Click( "_EquipInfo/ItemSlot_Helmet" );
		Assert.Equal( "Take Off", GameSession.LabelText( "ItemInfoUI/BaseButtonGroup/EquipBtn/Label" ) );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/EquipBtn" );
		WaitGrid( 6 );

		Assert.Empty( character.Equipment );
		Assert.Null( DnActor.s_LocalActor.PartsBody.GetParts( DnItem.ItemSubType._Helmet ) );
		Assert.Equal( defence, GameSession.LabelText( "_EquipInfo/_DetailInfo/DefenceLabel" ) );
		CloseAll();
	}

	[Fact]
	public void ThePopupComparesTheItemWithTheWornOne_AndTheItemScreenShowsItsSet()
	{
		// Both changes happen before the second login, so the game sees a worn Bronze Sword and a
		// Steel Sword in the bag.
		OpenCharInfo( a =>
		{
			Wear( a, SWORD );
			Server.State.AddItem( a, STEEL_SWORD );
		} );

		Tap( STEEL_SWORD );
		Assert.Equal( "Steel Sword", GameSession.LabelText( "ItemInfoPopUI/ItemInfo/ItemLabel" ) );
		Assert.Equal( "Bronze Sword", GameSession.LabelText( "ItemInfoPopUI/EquipInfo/ItemLabel" ) );
		// The popup shows the Steel Sword's value with its gain over the worn sword. The item
		// screen below shows the same 20-point gap as "(20)".
		Assert.Equal( "45", GameSession.LabelText( "ItemInfoPopUI/DetailInfo/Value1" ) );
		Assert.Contains( "▲20", GameSession.LabelText( "ItemInfoPopUI/DetailInfo/Value_Diff1" ) );

		GameSession.Click( "ItemInfoPopUI/Button_Info" );
		GameSession.StepUntil( () => GameSession.IsShown( "ItemInfoUI/SelectItemInfo/ItemName" ) );
		Assert.Equal( "Steel Sword", GameSession.LabelText( "ItemInfoUI/SelectItemInfo/ItemName" ) );
		Assert.Equal( "Bronze Sword", GameSession.LabelText( "ItemInfoUI/EquipItemInfo/ItemName" ) );
		Assert.Equal( "(20)", GameSession.LabelText( "ItemInfoUI/SelectItemInfo/AttackValuePlus" ) );
		Assert.Equal( "Sell", GameSession.LabelText( "ItemInfoUI/BaseButtonGroup/SellBtn/Label" ) );

		// The worn sword is of the Bronze Set: its set panel lists the set and its pieces.
		Assert.Equal( "Set ▼", GameSession.LabelText( "ItemInfoUI/LeftItemSetBtn/Label" ) );
		// The left set button opens the worn item's set panel, and _RightBtn turns it to the set's
		// details.
		GameSession.Click( "ItemInfoUI/LeftItemSetBtn" );
		GameSession.Click( "_ItemSetUI_Equip/_RightBtn" );
		Assert.Equal( "Bronze Set (1/2)", GameSession.LabelText( "_ItemSetUI_Equip/SetNameLabel" ) );
		// Host.Show lists the shown labels as lines. The helmet, the set's other piece, must
		// appear among the right panel's entries.
		Assert.Contains( GameSession.Host.Show(), l => l.Contains( "_ItemSetUI_Equip/RightInfo/" ) && l.EndsWith( "= Leather Helmet" ) );
		CloseAll();
	}

	[Fact]
	public void SellingAsksWithThePrice_AndTheServerPaysIt()
	{
		GameServer.Account account = OpenCharInfo();

		OpenItemScreen( HELMET );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/SellBtn" );
		// 80 gold for one helmet. The new account's 10,000 gold becomes 10,080 on the server, then
		// on the HUD.
		Assert.Equal( "Sell Leather Helmet x1 for 80 gold?", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		WaitGrid( 5 );

		Assert.DoesNotContain( account.Inventory, i => i.ItemID == HELMET );
		Assert.Equal( 10080, account.Gold );
		// The server's value is already set. The HUD changes only once the reply arrives, so it is
		// waited for.
		GameSession.StepUntil( () => Gold() == "10,080" );
		Assert.Equal( 10080, Task<PlayerTask>.Instance.Inventory.Gold );
		CloseAll();
	}

	[Fact]
	public void DeleteModeDeletesThePickedItemsAfterAsking()
	{
		GameServer.Account account = OpenCharInfo();

		// In delete mode, taps pick items instead of opening the popup. Once items are picked, the
		// same button turns into "Delete" and asks before sending.
		GameSession.Click( "CharacterInfoUI/Button_ItemDeleteMode" );
		GameSession.Step( 20 );
		Tap( SWORD );
		Tap( DYE );
		Assert.Equal( "Delete", GameSession.LabelText( "CharacterInfoUI/Button_ItemDeleteMode/Label" ) );
		GameSession.Click( "CharacterInfoUI/Button_ItemDeleteMode" );
		Assert.Equal( "Delete 2 items?", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		// 6 entries minus the 2 picked leaves 4.
		WaitGrid( 4 );

		Assert.DoesNotContain( account.Inventory, i => i.ItemID == SWORD || i.ItemID == DYE );
		Assert.Equal( new[] { HELMET, CHEST, TOKEN, CONTRACT }, Listed().Select( i => i.m_nClassID ).OrderBy( i => i ) );
		CloseAll();
	}

	[Fact]
	public void TheBagGrowsForItsGold_AndTooLittleGoldReachesTheNotEnoughBox()
	{
		GameServer.Account account = OpenCharInfo();

		GameSession.Click( "CharacterInfoUI/Button_InvenAddPlus" );
		// 10,000 − 3,000 leaves 7,000. The count label's total rises from 90 to 100 while
		// MaxBaseInventory becomes 70, so the label counts slots beyond the base bag too.
		Assert.Equal( "Pay 3000 gold for a bag of 70 slots?", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => GameSession.LabelText( "CharacterInfoUI/InvenCountLabel" ) == "6/100" );
		Assert.Equal( 70, account.MaxBaseInventory );
		Assert.Equal( 7000, account.Gold );
		GameSession.StepUntil( () => Gold() == "7,000" );

		// The next size costs 50000: the not-enough box shows and nothing is sent.
		int mark = GameSession.LogMark;
		// 50,000 is more than the 7,000 left, so the game shows its own box. The log proves no
		// upgrade packet went out.
		GameSession.Click( "CharacterInfoUI/Button_InvenAddPlus" );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => GameSession.IsShown( "CashStoreNotEnoughMessageBox" ) );
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "INVENTORY_UPGRADE" ) );
		GameSession.Click( "CashStoreNotEnoughMessageBox/Button_Cancel" );
		Assert.Equal( 70, account.MaxBaseInventory );
		CloseAll();
	}

	[Fact]
	public void ARandomBoxGivesItsRowsIntoTheBag()
	{
		GameServer.Account account = OpenCharInfo();
		long gold = account.Gold;

		// Tapping a chest opens one at once, with no popup. The server's chest count drops from 2
		// to 1 and a second helmet arrives as its own grid entry.
		Tap( CHEST );
		GameSession.StepUntil( () => account.Inventory.Single( i => i.ItemID == CHEST ).Count == 1 && Listed().Count( i => i.m_nClassID == HELMET ) == 2 );

		// The fixed row (a helmet) always comes, and either 500 gold or a Steel Sword.
		Assert.Equal( 2, account.Inventory.Count( i => i.ItemID == HELMET ) );
		bool sword = account.Inventory.Any( i => i.ItemID == STEEL_SWORD );
		Assert.Equal( sword ? gold : gold + 500, account.Gold );
		// 6 entries plus the new helmet make 7. A Steel Sword adds an 8th. The chest stays one
		// entry holding 1.
		WaitGrid( sword ? 8 : 7 );
		Assert.Equal( 1, Listed().Single( i => i.m_nClassID == CHEST ).m_nCount );
		CloseAll();
	}

	[Fact]
	public void ADyeColoursTheCharacterOnTheServer_AndOneIsUsed()
	{
		GameServer.Account account = OpenCharInfo();

		Tap( DYE );
		Assert.Equal( "Use", GameSession.LabelText( "ItemInfoPopUI/DetailInfo/Button_Equip" ) );
		// For a dye the popup's equip button reads "Use". Using one sets the hair colour on the
		// server's character and closes the popup.
		GameSession.Click( "ItemInfoPopUI/DetailInfo/Button_Equip" );
		GameSession.StepUntil( () => account.Characters[0].HairColor == 0xFF3030FF && !GameSession.IsShown( "ItemInfoPopUI/Button_OK" ) );

		// One of the 2 dyes is used. The stack stays a single entry in both the server's bag and
		// the grid.
		Assert.Equal( 1, account.Inventory.Single( i => i.ItemID == DYE ).Count );
		GameSession.StepUntil( () => Listed().Single( i => i.m_nClassID == DYE ).m_nCount == 1 );
		CloseAll();
	}

	[Fact]
	public void TheRankingListsThePlayersHoldingTheItem_BestFirst()
	{
		string otherNick = GameSession.NewId( "Rk" );
		// This account never logs in. It only has to exist on the server so its worn +3 sword
		// enters the ranking.
		GameServer.Account other = Server.State.CreateAccount( GameSession.NewId( "rank" ), "x", otherNick );
		Server.State.CreateCharacter( other, 2 );
		Wear( other, SWORD ).Enchant = 3;
		// This account's sword is raised to +1 before the second login, so the popup shows "+1".
		GameServer.Account account = OpenCharInfo( a => a.Inventory.Single( i => i.ItemID == SWORD ).Enchant = 1 );

		Tap( SWORD );
		Assert.Equal( "+1", GameSession.LabelText( "ItemInfoPopUI/ItemInfo/ItemUI/EnchantLabel" ) );
		GameSession.Click( "ItemInfoPopUI/DetailInfo/Button_Ranking" );
		GameSession.StepUntil( () => GameSession.IsShown( "ItemRankingUI/MyRankLabel" ) && GameSession.LabelText( "ItemRankingUI/MyRankLabel" ) != string.Empty );

		// Theirs (+3) comes first, then this account's (+1), then the swords of +0.
		Assert.Equal( "2", GameSession.LabelText( "ItemRankingUI/MyRankLabel" ) );
		// Rank 2 from MyRankLabel. Select2 marks the row of this account's own item, and the first
		// row must not have it.
		int mine = 2;
		GameSession.StepUntil( () => GameSession.LabelText( "UIGrid/Rank1/AccountName" ) != string.Empty );
		Assert.Equal( "Bronze Sword", GameSession.LabelText( "UIGrid/Rank1/ItemName" ) );
		Assert.Equal( otherNick, GameSession.LabelText( "UIGrid/Rank1/AccountName" ) );
		Assert.True( GameSession.IsShown( "UIGrid/Rank" + mine + "/Select2" ) );
		Assert.False( GameSession.IsShown( "UIGrid/Rank1/Select2" ) );
		CloseAll();
	}

	[Fact]
	public void TheHeroBookUnsealsRaisesAndPutsOnAnAvatar_AndThePanelShowsAndTakesItOff()
	{
		GameServer.Account account = OpenCharInfo();
		GameServer.Character character = account.Characters[0];

		// The hero book's first avatar, 40501, which the labels name Knight, starts sealed.
		GameSession.Click( "ChangeAvatar/Button_HeroBook" );
		GameSession.StepUntil( () => GameSession.IsShown( "HeroBookInfoUI/StateLabel" ) );
		Assert.Equal( "Knight", GameSession.LabelText( "HeroBookInfoUI/NameLabel" ) );
		Assert.Equal( "Sealed", GameSession.LabelText( "HeroBookInfoUI/StateLabel" ) );

		GameSession.Click( "HeroBookInfoUI/Button_UnSeal" );
		// Unsealing costs 2 of the 5 tokens (5 → 3) and records the avatar at level 1.
		GameSession.StepUntil( () => GameSession.LabelText( "HeroBookInfoUI/StateLabel" ) == "Lv.1" );
		Assert.Equal( 1, account.Avatars[40501] );
		Assert.Equal( 3, account.Inventory.Single( i => i.ItemID == TOKEN ).Count );

		GameSession.Click( "HeroBookInfoUI/Button_Upgrade" );
		// Raising it to level 2 costs the other 3 tokens, so the token entry leaves the bag.
		GameSession.StepUntil( () => GameSession.LabelText( "HeroBookInfoUI/StateLabel" ) == "Lv.2" );
		Assert.Equal( 2, account.Avatars[40501] );
		Assert.DoesNotContain( account.Inventory, i => i.ItemID == TOKEN );

		// Selecting it for the first character puts it on that character on the server, and the
		// panel names it.
		GameSession.Click( "HeroBookInfoUI/CharList/UIGrid/Char1/On/Button_Select" );
		GameSession.StepUntil( () => character.AvatarID == 40501 && GameSession.LabelText( "ChangeAvatar/AvatarName" ) == "Knight" );
		GameSession.Click( "HeroBookInfoUI/Button_Close" );
		GameSession.Step( 20 );

		// Each click flips ShowAvatar on the server, first to true, then back to false.
		GameSession.Click( "ChangeAvatar/Checkbox" );
		GameSession.StepUntil( () => character.ShowAvatar == true );
		GameSession.Click( "ChangeAvatar/Checkbox" );
		GameSession.StepUntil( () => character.ShowAvatar == false );

		// Taking it off clears AvatarID to 0 and empties the name label.
		GameSession.Click( "ChangeAvatar/Button_Disarm" );
		GameSession.StepUntil( () => character.AvatarID == 0 && GameSession.LabelText( "ChangeAvatar/AvatarName" ) == string.Empty );
		CloseAll();
	}

	[Fact]
	public void Refused_ABoxInAFullBag_IsNotOpened()
	{
		GameServer.Account account = OpenCharInfo( a =>
		{
			// With these two limits the bag holds 4 slots, fewer than the new account's 6 entries.
			a.MaxBaseInventory = 0;
			a.MaxClearRankInventory = 4;
		} );

		// A full bag (6 items, 4 slots): the box is not opened.
		int mark = GameSession.LogMark;
		Tap( CHEST );
		Assert.Equal( "The bag is full.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		// The game refuses before sending anything. The log shows no box request, and the server
		// still holds both chests.
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "RANDOMBOX_ITEM" ) );
		Assert.Equal( 2, account.Inventory.Single( i => i.ItemID == CHEST ).Count );
		CloseAll();
	}
}
