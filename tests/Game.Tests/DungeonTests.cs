/*
 * Exercises the village's dungeon flow end to end. Each test seeds a fresh server account
 * (characters, cleared stages, key counts, items, friends) before logging in. It then clicks
 * through the dungeon menu, the world maps, a stage's information and the party screen, and checks
 * the server's records, the client tasks and the labels and sprites shown. Enter is the common
 * start, and OpenWorldMap, OpenStageInfo and EnterFromStageInfo chain from the menu to the entry,
 * so a test can stop at any step. Tests close what they opened with CloseScreens and the world
 * map's close button, or go back to the login screen after entering a dungeon, so the next test
 * starts in a clean village.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Dungeons: the village's dungeon menu, the world maps and their stages, a stage's information,
/// the party and the entry, the items used before the run, the sweep, the theme star rewards and
/// the challenge record, against the stand-in's records (the stages of Resources/Table/dungeonset:
/// 70001 to 70003 the theme "The Forest", 70004 and 70005 "The Cave", 70101 a nest, 70201 a raid).
/// </summary>
public class DungeonTests
{
	/// <summary>
	/// Stage IDs passed to Cleared and compared with DungeonTask.DungeonTableID and the account's
	/// entered stage.
	/// </summary>
	const int STAGE1 = 70001, STAGE2 = 70002, STAGE3 = 70003;
	/// <summary>
	/// Item IDs: HERB is seeded and used before a run and also dropped by the sweep, and SWORD is
	/// the item the sweep's bonus mail carries.
	/// </summary>
	const int HERB = 70501, SWORD = 70502;

	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	// An account with characters of these classes, its records set before it logs in, standing in
	// the village.
	static GameServer.Account Enter( Action<GameServer.Account> setup, params byte[] classes )
	{
		// A new id on each call keeps this test's account apart from others on the shared server;
		// the same id is the login and the password.
		string id = GameSession.NewId( "dgn" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Dg" ) );
		foreach( byte classID in classes )
			Server.State.CreateCharacter( account, classID );
		// setup runs after the characters exist and before the login, so the client reads the
		// seeded records when it first loads the account.
		if( setup != null )
			setup( account );
		GameSession.LogIn( id, id );
		// Waits for the dungeon menu's button and then ten more frames, so the menu is ready when
		// a test clicks it.
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_MakeRoom" ) );
		GameSession.Step( 10 );
		return account;
	}

	static void Cleared( GameServer.Account account, int stage, byte rank )
	{
		// The tests use the rank as the stage's star count: 3 is every star, which the sweep and
		// the star rewards need, and 1 or 2 is a plain clear.
		DungeonClearInfo info = new DungeonClearInfo();
		info.m_nDungeonTableID = stage;
		info.m_nClearRank = rank;
		account.DungeonClears.Add( info );
	}

	static TimeCount Count( GameServer.Account account, eTIME_COUNT type )
	{
		// First throws when the account has no counter of that type; these tests rely on every new
		// account holding KEY and CLEAR_INSTANCE counters.
		return account.TimeCounts.First( c => c.m_nType == (byte)type );
	}

	static string Sprite( string path )
	{
		// Tests compare sprite names to tell a control's locked, open, cleared or taken state
		// apart.
		return GameHost.Find( path ).GetComponent<UISprite>().spriteName;
	}

	static void OpenWorldMap()
	{
		GameSession.Click( "HUD_DungeonMenuUI/Button_MakeRoom" );
		// The forest theme's map is made as a clone, so its 1-1 button showing means the world map
		// has loaded.
		GameSession.StepUntil( () => GameSession.IsShown( "ThemeUI_01(Clone)/1-1" ) );
	}

	// The stage information of stage 1-1, from its button on the world map.
	static void OpenStageInfo( string stage = "1-1" )
	{
		OpenWorldMap();
		GameSession.Click( "ThemeUI_01(Clone)/" + stage );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonStageInfoUIRE/Btn_Next" ) );
	}

	// Closes the screens of the newer generation left open (they outlive the scenes).
	static void CloseScreens()
	{
		// At most five rounds of closing the top screen, fifteen frames each, so a screen that
		// will not close still ends the loop; message boxes are dismissed afterwards.
		for( int i = 0; i < 5 && MonoSingleton<UIManager>.instance.OpenCount() > 0; ++i )
		{
			MonoSingleton<UIManager>.instance.CloseUI();
			GameSession.Step( 15 );
		}
		GameSession.DismissBoxes();
	}

	// On to the party screen from the stage information, and in: the dungeon's scene is asked for.
	static void EnterFromStageInfo()
	{
		GameSession.Click( "EnterDungeonStageInfoUIRE/Btn_Next" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonPartyUI/Button_Enter" ) );
		// Ten frames pass after the enter button shows, so the party screen is set up before the
		// click.
		GameSession.Step( 10 );
		GameSession.Click( "EnterDungeonPartyUI/Button_Enter" );
	}

	[Fact]
	public void TheDungeonMenu_OpensTheWorldMap_NestsRaids_AndTheAltar()
	{
		// With stages 1 and 2 cleared the raid's limit label is off, unlike the next test, where
		// nothing is cleared.
		Enter( a => { Cleared( a, STAGE1, 1 ); Cleared( a, STAGE2, 1 ); }, 1 );
		Assert.False( GameHost.Find( "HUD_DungeonMenuUI/Button_Raid/LimitLabel" ).GetComponent<UILabel>().enabled );

		OpenWorldMap();
		Assert.Equal( "The Forest", GameSession.LabelText( "EnterDungeonWorldUINew/ThemeTitle/ThemeLabel" ) );
		GameSession.Click( "EnterDungeonWorldUINew/Button_Close" );
		Assert.False( GameSession.IsShown( "EnterDungeonWorldUINew/Button_Close" ) );

		GameSession.Click( "HUD_DungeonMenuUI/Button_Nest" );
		Assert.Equal( "Nest of Flames", GameSession.LabelText( "EnterNestSelectUI/ListPanel/Grid/Node0/Nest_DungeonName" ) );
		GameSession.Click( "EnterNestSelectUI/Button_Close" );

		GameSession.Click( "HUD_DungeonMenuUI/Button_Raid" );
		Assert.Equal( "Dragon's Lair", GameSession.LabelText( "EnterRaidSelectUI/ListPanel/Grid/Node0/Nest_DungeonName" ) );
		GameSession.Click( "EnterRaidSelectUI/Button_Close" );

		GameSession.Click( "HUD_DungeonMenuUI/Button_AltarOfDragon" );
		Assert.True( GameSession.IsShown( "EnterAltarOfDragonUI/Button_Start" ) );
		GameSession.Click( "EnterAltarOfDragonUI/Button_Close" );
		Assert.False( GameSession.IsShown( "EnterAltarOfDragonUI/Button_Start" ) );
	}

	[Fact]
	public void ANestOrRaidNotOpenYet_IsGrey_AndTakesNoClick()
	{
		// No stage is cleared, so the raid shows why it is locked and both clicks below must open
		// neither list.
		Enter( null, 1 );

		Assert.Equal( "Clear Forest first", GameSession.LabelText( "HUD_DungeonMenuUI/Button_Raid/LimitLabel" ) );
		Assert.Equal( "Lobby_NestBT_D", Sprite( "HUD_DungeonMenuUI/Button_Nest/Background" ) );
		GameSession.Click( "HUD_DungeonMenuUI/Button_Raid" );
		GameSession.Click( "HUD_DungeonMenuUI/Button_Nest" );
		Assert.False( GameSession.IsShown( "EnterRaidSelectUI/Button_Close" ) );
		Assert.False( GameSession.IsShown( "EnterNestSelectUI/Button_Close" ) );
	}

	[Fact]
	public void TheWorldMap_ShowsTheThemesStages_AndAStageNotOpenYetCannotBePicked()
	{
		Enter( a => Cleared( a, STAGE1, 3 ), 1 );
		OpenWorldMap();

		string map = "EnterDungeonWorldUINew/Panel_Main/ThemeUI_01(Clone)/";
		// Button sprites by state: 1-1 is cleared (_03), 1-2 is open as the next stage (_02), and
		// 1-3 is locked (_01) and cannot be picked below.
		Assert.Equal( "EnterD_BT_03", Sprite( map + "1-1/BackSprite" ) );
		Assert.Equal( "EnterD_BT_02", Sprite( map + "1-2/BackSprite" ) );
		Assert.Equal( "EnterD_BT_01", Sprite( map + "1-3/BackSprite" ) );
		Assert.True( GameHost.Find( map + "1-1/StarBox/Star3" ).GetComponent<UISprite>().enabled );

		// 1-3 is locked, so even after ten frames no stage information has opened.
		GameSession.Click( map + "1-3" );
		GameSession.Step( 10 );
		Assert.False( GameSession.IsShown( "EnterDungeonStageInfoUIRE/Btn_Next" ) );

		// The next theme's map is another clone, and its first stage shows the locked sprite too.
		GameSession.Click( "EnterDungeonWorldUINew/Btns/BTN_MoveNextTheme" );
		GameSession.StepUntil( () => GameSession.IsShown( "ThemeUI_02(Clone)/2-1" ) );
		Assert.Equal( "The Cave", GameSession.LabelText( "EnterDungeonWorldUINew/ThemeTitle/ThemeLabel" ) );
		Assert.Equal( "EnterD_BT_01", Sprite( "ThemeUI_02(Clone)/2-1/BackSprite" ) );
		GameSession.Click( "EnterDungeonWorldUINew/Button_Close" );
	}

	[Fact]
	public void TheRenewedWorldMap_ShowsTheStages_AndOpensAnOpenOnesInformation()
	{
		Enter( a => Cleared( a, STAGE1, 2 ), 1 );

		// What ItemInfoUI.OnGoToGet opens.
		MonoSingleton<UIManager>.instance.OpenUI( UIList.EnterDungeonWorldUIRE );
		// The renewed map is opened directly through UIManager, not from the dungeon menu; stage 1
		// cleared at rank 2 leaves stage 2 open and stage 3 locked.
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonWorldUIRE/Map/Stage_3" ) );
		Assert.Equal( "The Forest", GameSession.LabelText( "EnterDungeonWorldUIRE/ThemeName" ) );
		Assert.True( GameHost.Find( "EnterDungeonWorldUIRE/Map/Stage_3/Spr_Lock" ).GetComponent<UISprite>().enabled );
		Assert.False( GameHost.Find( "EnterDungeonWorldUIRE/Map/Stage_2/Spr_Lock" ).GetComponent<UISprite>().enabled );

		// Clicking the locked stage opens nothing, while the open one opens its information and
		// hides the map beneath until that information closes.
		GameSession.Click( "EnterDungeonWorldUIRE/Map/Stage_3" );
		Assert.False( GameSession.IsShown( "EnterDungeonStageInfoUIRE/Btn_Next" ) );
		GameSession.Click( "EnterDungeonWorldUIRE/Map/Stage_2" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonStageInfoUIRE/Btn_Next" ) );
		Assert.Equal( "Forest 1-2", GameSession.LabelText( "EnterDungeonStageInfoUIRE/StageTitle" ) );
		Assert.False( GameSession.IsShown( "EnterDungeonWorldUIRE/Map/Stage_2" ) );

		GameSession.Click( "EnterDungeonStageInfoUIRE/Btn_Close" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonWorldUIRE/Map/Stage_2" ) );
		GameSession.Click( "EnterDungeonWorldUIRE/Btn_Close" );
		// Fifteen frames let the closing finish before the screens UIManager still holds are
		// counted.
		GameSession.Step( 15 );
		Assert.Equal( 0, MonoSingleton<UIManager>.instance.OpenCount() );
	}

	[Fact]
	public void AStagesInformation_ShowsItsRewardsAndKeys_AndStepsToItsOpenNeighbours()
	{
		// Stage 1 at rank 2 marks rewards 1 and 2 complete but not reward 3; the next-stage button
		// walks to 1-2 and 1-3 and no further, and 1-1 has no previous stage.
		Enter( a => { Cleared( a, STAGE1, 2 ); Cleared( a, STAGE2, 1 ); }, 1 );
		OpenStageInfo();

		string info = "EnterDungeonStageInfoUIRE/";
		Assert.Equal( "Forest 1-1", GameSession.LabelText( info + "StageTitle" ) );
		Assert.Equal( "2", GameSession.LabelText( info + "KeyCount" ) );
		Assert.Equal( "200", GameSession.LabelText( info + "Rewards/Reward2/Value" ) );
		Assert.True( GameHost.Find( info + "Rewards/Reward2/Complete" ).GetComponent<UISprite>().enabled );
		Assert.False( GameHost.Find( info + "Rewards/Reward3/Complete" ).GetComponent<UISprite>().enabled );
		Assert.False( GameSession.IsShown( info + "Btn_PrevStage" ) );

		GameSession.Click( info + "Btn_NextStage" );
		Assert.Equal( "Forest 1-2", GameSession.LabelText( info + "StageTitle" ) );
		// Stepping to a neighbour also changes the stage DungeonTask will enter, not only the
		// labels.
		Assert.Equal( STAGE2, Task<DungeonTask>.Instance.DungeonTableID );
		GameSession.Click( info + "Btn_NextStage" );
		Assert.Equal( "Forest 1-3", GameSession.LabelText( info + "StageTitle" ) );
		Assert.False( GameSession.IsShown( info + "Btn_NextStage" ) );

		// The stage information is closed first through CloseScreens, then the older world map
		// behind it through its own button.
		CloseScreens();
		GameSession.Click( "EnterDungeonWorldUINew/Button_Close" );
	}

	[Fact]
	public void ThePartyTakesAFriend_AndEnteringTakesTheKeysAndTheFee_AndAsksForTheDungeon()
	{
		// The friend's account is made before Enter, so the setup can fill both friend lists
		// before the player logs in.
		string fid = GameSession.NewId( "frd" );
		GameServer.Account friend = Server.State.CreateAccount( fid, fid, GameSession.NewId( "Fr" ) );
		GameServer.Character fchar = Server.State.CreateCharacter( friend, 2 );
		GameServer.Account account = Enter( a => { friend.Friends.Add( a.AccountUnique ); a.Friends.Add( friend.AccountUnique ); }, 1 );
		OpenStageInfo();
		GameSession.Click( "EnterDungeonStageInfoUIRE/Btn_Next" );
		// Also waits for the second party slot's label, as the friend is picked through that slot.
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonPartyUI/Button_Enter" ) && GameSession.IsShown( "EnterDungeonPartyUI/PartyLabel2" ) );

		GameSession.Click( "character02/btn_Select2" );
		// Friend rows are named B_ and the friend's account unique padded to ten digits, so 42
		// gives B_0000000042.
		string row = string.Format( "DungeonCharacterSelectUI/DraggablePanel/UIGrid/B_{0:D10}", friend.AccountUnique );
		// Also waits until the select screen has a selected row before CharSelectBtn is pressed.
		GameSession.StepUntil( () => GameSession.IsShown( row ) && DungeonCharacterSelectUI.Instance.m_SelectItem != null );
		Assert.Equal( friend.NickName, GameSession.LabelText( row + "/Name" ) );
		GameSession.Click( "DungeonCharacterSelectUI/CharSelectBtn" );
		GameSession.StepUntil( () => Task<PartyTask>.Instance.IsPartyMember( friend.AccountUnique, fchar.CharacterUnique ) );
		GameSession.Step( 5 );
		Assert.Equal( friend.NickName, GameSession.LabelText( "character02/Lbl_PartyName" ) );
		// The entry fee is shown with a thousands separator: 1,000 gold.
		Assert.Equal( "1,000", GameSession.LabelText( "EnterDungeonPartyUI/CostLabel" ) );

		// Marks the log, so that only the lines written from the entry on are searched below.
		int mark = GameSession.LogMark;
		GameSession.Click( "EnterDungeonPartyUI/Button_Enter" );
		GameSession.StepUntil( () => Application.loadedLevelName == "DungeonScene" );

		// The checks imply a new account starts with 10 keys and 10,000 gold; entering takes 2
		// keys and the 1,000 fee (10000 - 1000 = 9000), on the server and in the client's count
		// alike.
		Assert.Equal( 8, Count( account, eTIME_COUNT.KEY ).m_nCurrentCount );
		Assert.Equal( 9000, account.Gold );
		Assert.Equal( STAGE1, account.EnteredDungeonTableID );
		Assert.Equal( 8, Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.KEY ) );
		// The scene change must not have logged the missing-frame message.
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "no frame for scene DungeonScene" ) );
		// Back to the login screen, so the next test does not start inside the dungeon.
		GameSession.ToLoginScreen();
	}

	[Fact]
	public void WithTooFewKeys_NoDungeonIsMade()
	{
		// One key is too few, so no dungeon is made: MadeDungeonUnique stays 0 and the key count
		// stays 1.
		GameServer.Account account = Enter( a => Count( a, eTIME_COUNT.KEY ).m_nCurrentCount = 1, 1 );
		OpenStageInfo();
		EnterFromStageInfo();
		GameSession.Step( 30 );

		Assert.Equal( "VillageScene", Application.loadedLevelName );
		Assert.Equal( 0, account.MadeDungeonUnique );
		Assert.Equal( 1, Count( account, eTIME_COUNT.KEY ).m_nCurrentCount );
		// The code's message for too few keys is the shop's box for too little.
		Assert.True( GameSession.IsShown( "CashStoreNotEnoughMessageBox/Button_OK" ) );
		// The box and the party screen are closed first, then the world map behind them, with
		// CloseScreens run before each click.
		CloseScreens();
		GameSession.Click( "EnterDungeonPartyUI/Button_Close" );
		CloseScreens();
		GameSession.Click( "EnterDungeonWorldUINew/Button_Close" );
	}

	[Fact]
	public void AnItemChosenBeforeTheRun_IsUsed_AndLeavesTheBag()
	{
		// Two herbs are seeded; using one before the run must leave one, both in the client's bag
		// and on the server.
		GameServer.Account account = Enter( a => Server.State.AddItem( a, HERB, 2 ), 1 );
		OpenStageInfo();
		EnterFromStageInfo();
		GameSession.StepUntil( () => GameSession.IsShown( "DungeonStartItemUseUI/button" ) );

		Assert.Equal( "Healing Herb", GameSession.LabelText( "DungeonStartItemUseUI/item_Name" ) );
		Assert.Equal( "2", GameSession.LabelText( "DungeonStartItemUseUI/UIGrid/DungeonStartItemUseItem(Clone)/Count" ) );
		GameSession.Click( "DungeonStartItemUseUI/button" );
		GameSession.StepUntil( () => Application.loadedLevelName == "DungeonScene" && Task<PlayerTask>.Instance.Inventory.GetItemCount( HERB ) == 1 );

		Assert.Equal( 1, account.Inventory.Single( i => i.ItemID == HERB ).Count );
		GameSession.ToLoginScreen();
	}

	[Fact]
	public void TheSweepOfAStageClearedWithEveryStar_BringsItsRewards_AndTakesItsKeys()
	{
		// Only a rank-3 clear can be swept; the label counts the sweeps left, 3/3 here and 2/3
		// after.
		GameServer.Account account = Enter( a => Cleared( a, STAGE1, 3 ), 1 );
		OpenStageInfo();
		Assert.Equal( "3/3", GameSession.LabelText( "EnterDungeonStageInfoUIRE/SimulationButton/TimeLabel" ) );

		GameSession.Click( "EnterDungeonStageInfoUIRE/SimulationButton" );
		GameSession.StepUntil( () => GameSession.IsShown( "SweepPopupUI/Main/DragPanel/Grid/SweepResultItem_1" ) );
		// Thirty more frames let the result and the older clear screen settle before the checks.
		GameSession.Step( 30 );

		// A sweep takes the same 2 keys as an entry (10 to 8) and one CLEAR_INSTANCE use (3 to 2).
		Assert.Equal( 8, Count( account, eTIME_COUNT.KEY ).m_nCurrentCount );
		Assert.Equal( 2, Count( account, eTIME_COUNT.CLEAR_INSTANCE ).m_nCurrentCount );
		// The gold gained lands between 100 and 200 over the starting 10,000, and the label shows
		// that gain formatted with "#,0": 10150 shows 150.
		Assert.InRange( account.Gold, 10100, 10200 );
		Assert.Equal( account.Gold, Task<PlayerTask>.Instance.Inventory.Gold );
		// The account held no herb before the sweep, so this one came from the sweep's rewards.
		Assert.Equal( 1, Task<PlayerTask>.Instance.Inventory.GetItemCount( HERB ) );
		Assert.Equal( "+10", GameSession.LabelText( "SweepResultItem_1/Exp" ) );
		Assert.Equal( string.Format( "{0:#,0}", account.Gold - 10000 ), GameSession.LabelText( "SweepResultItem_1/Gold" ) );
		// The stage's bonus went to the post box, and the older screen shows it.
		Assert.Single( account.Mails, m => m.Item.ItemID == SWORD );
		Assert.True( GameSession.IsShown( "DungeonImmediateClearUI/Button_Post" ) );
		GameSession.Click( "DungeonImmediateClearUI/Button_Close" );

		// Closing the sweep result goes back to the stage information, which now shows 2/3.
		GameSession.Click( "SweepPopupUI/Main/Button_Close" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonStageInfoUIRE/Btn_Next" ) );
		Assert.Equal( "2/3", GameSession.LabelText( "EnterDungeonStageInfoUIRE/SimulationButton/TimeLabel" ) );
		CloseScreens();
		GameSession.Click( "EnterDungeonWorldUINew/Button_Close" );
	}

	[Fact]
	public void AStageNotClearedWithEveryStar_IsNotSwept()
	{
		// Rank 2 is not every star, so the sweep button opens nothing and takes neither keys
		// (still 10) nor uses (still 3).
		GameServer.Account account = Enter( a => Cleared( a, STAGE1, 2 ), 1 );
		OpenStageInfo();

		GameSession.Click( "EnterDungeonStageInfoUIRE/SimulationButton" );
		GameSession.Step( 30 );

		Assert.False( GameSession.IsShown( "SweepPopupUI/Main/Button_Close" ) );
		Assert.Equal( 10, Count( account, eTIME_COUNT.KEY ).m_nCurrentCount );
		Assert.Equal( 3, Count( account, eTIME_COUNT.CLEAR_INSTANCE ).m_nCurrentCount );
		CloseScreens();
		GameSession.Click( "EnterDungeonWorldUINew/Button_Close" );
	}

	[Fact]
	public void AThemeStarReward_IsTaken_AndShownReceived()
	{
		// One three-star stage: Reward_01's box shows _01 before it is taken and _02 after, while
		// Reward_02 shows _03.
		GameServer.Account account = Enter( a => Cleared( a, STAGE1, 3 ), 1 );
		OpenWorldMap();
		string reward = "EnterDungeonWorldUINew/ThemeGroupStarReward/";
		Assert.Equal( "EnterD_RewBox_01", Sprite( reward + "Reward_01/BoxSprite" ) );
		Assert.Equal( "EnterD_RewBox_03", Sprite( reward + "Reward_02/BoxSprite" ) );

		GameSession.Click( reward + "Reward_01" );
		GameSession.Click( "ThemeGroupStarRewardInfo/Reward/Button" );
		// The client asks by theme 1, reward 1, and the server stores that same reward at
		// m_bReward[0]; the reward is sent as one 500-gold mail.
		GameSession.StepUntil( () => Task<DungeonTask>.Instance.IsGetThemeRankReward( 1, 1 ) );
		GameSession.Step( 5 );
		Assert.True( account.ThemeRewards.Single( r => r.m_nThemeID == 1 ).m_bReward[0] );
		Assert.Equal( 500, account.Mails.Single().Gold );
		Assert.Equal( "EnterD_RewBox_02", Sprite( reward + "Reward_01/BoxSprite" ) );
		Assert.Equal( "Received", GameSession.LabelText( "ThemeGroupStarRewardInfo/Reward/GotLabel" ) );
		Assert.False( GameSession.IsShown( "ThemeGroupStarRewardInfo/Reward/Button" ) );
		GameSession.Click( "EnterDungeonWorldUINew/Button_Close" );
	}

	[Fact]
	public void TheRenewedMapsStarReward_IsTaken_WhenItsStarsAreHeld()
	{
		// Two three-star clears give the six stars that the second reward on the renewed map
		// needs.
		GameServer.Account account = Enter( a => { Cleared( a, STAGE1, 3 ); Cleared( a, STAGE2, 3 ); }, 1 );
		MonoSingleton<UIManager>.instance.OpenUI( UIList.EnterDungeonWorldUIRE );
		string button = "ThemeGroupStarRewardInfoRE/Reward/Btn_StarReward";
		GameSession.StepUntil( () => GameSession.IsShown( button ) );

		GameSession.Click( button );
		// Each reward taken is confirmed by a message box, which is dismissed before the next
		// click.
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.True( account.ThemeRewards.Single().m_bReward[0] );
		GameSession.DismissBoxes();
		// The next one (six stars) is the one shown now, and can be taken too.
		GameSession.Click( button );
		GameSession.StepUntil( () => account.ThemeRewards.Single().m_bReward[1] );
		// One mail for each reward taken.
		Assert.Equal( 2, account.Mails.Count );
		GameSession.DismissBoxes();
		CloseScreens();
	}

	[Fact]
	public void TheChallengeRecord_OfAStage_ShowsItsRankRewardsAndDrops()
	{
		Enter( a => Cleared( a, STAGE1, 1 ), 1 );
		OpenStageInfo();

		// mission01 and mission03 show the stage's rank rewards, and a single drop row named
		// Weapon is listed.
		GameSession.Click( "EnterDungeonStageInfoUIRE/Btn_Record" );
		Assert.Equal( "100 gold", GameSession.LabelText( "ChallengeRecordUI/mission01_text" ) );
		Assert.Equal( "10 cash +1 stars", GameSession.LabelText( "ChallengeRecordUI/mission03_text" ) );
		Assert.Equal( "Weapon", GameSession.LabelText( "ChallengeRecordUI/UIGrid/DungeonChallengeRecordItem(Clone)/Text_Name" ) );
		GameSession.Click( "ChallengeRecordUI/Btn_Close" );
		Assert.False( GameSession.IsShown( "ChallengeRecordUI/Btn_Close" ) );
		CloseScreens();
		GameSession.Click( "EnterDungeonWorldUINew/Button_Close" );
	}
}
