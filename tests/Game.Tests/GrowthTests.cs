/*
 * Drives the client through a character's growth features against the in-process server. Each test
 * readies the account on the server through InVillage's setup callback before login, so the login
 * loads the prepared state. Steps are clicks on UI paths, followed by stepped frames until a
 * client value, a label or the server's account changes; client and server are then checked
 * together. Gold checks count from a new account's 10000. OpenLobbyMenu, Collected and Offered
 * cover the lobby menu, the server's collection records and the skill level-up grid built at run
 * time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A player's growth: the monster book and its rewards, the skill tree, the skill level-up list,
/// the skill slots and the card deck, the missions, the attendance and events, and the counters
/// that refill with time.
/// </summary>
public class GrowthTests
{
	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	// An account with characters of these classes, readied on the server by setup before it logs
	// in, standing in the village.
	static GameServer.Account InVillage( Action<GameServer.Account> setup, params byte[] classes )
	{
		string id = GameSession.NewId( "grow" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Gr" ) );
		foreach( byte classID in classes )
			Server.State.CreateCharacter( account, classID );
		// A null setup leaves the account as it was created.
		if( setup != null )
			setup( account );
		GameSession.LogIn( id, id );
		// The village is ready when the first character's touch target shows, and ten more frames
		// let the HUD settle.
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" ) );
		GameSession.Step( 10 );
		return account;
	}

	static CollectionNet Collected( int monsterID, short bookID, short count )
	{
		// A collection record as the server stores it: monster, book entry and count.
		CollectionNet net = new CollectionNet();
		net.m_nMonsterID = monsterID;
		net.m_nCollectionID = bookID;
		net.m_nCount = count;
		return net;
	}

	static void OpenLobbyMenu( string button )
	{
		GameSession.Click( "HUD_LobbyMenuUI/OpenBtn" );
		// Twenty frames let the lobby menu open before its button is clicked.
		GameSession.Step( 20 );
		GameSession.Click( "HUD_LobbyMenuUI/Btns/BtnObjs/" + button );
	}

	[Fact]
	public void MonsterBook_ShowsTheCollection_AndTakesAMasteredRewardOnce()
	{
		GameServer.Account account = InVillage( a =>
		{
			// Monster 70001 with a count of 1 at entry 6001, and 70002 with a count of 3 at entry
			// 6003, the count that the Mastery (3/3) label reads.
			a.Collections.Add( Collected( 70001, 6001, 1 ) );
			a.Collections.Add( Collected( 70002, 6003, 3 ) );
		}, 1 );

		OpenLobbyMenu( "Button_MonsterCollection" );
		GameSession.StepUntil( () => GameSession.IsShown( "CollectionTable/MonsterCollection_00_001" ) );
		// +5 is the first entry's effect.
		Assert.Equal( "+5", GameSession.LabelText( "MonsterCollection_00_000/EffectLabel01" ) );

		// The dragon's three kills master its level: its reward (10 dragon stones) is taken once.
		GameSession.Click( "CollectionTable/MonsterCollection_00_001" );
		GameSession.StepUntil( () => GameSession.IsShown( "MonsterCollectionInfoUI/MonsterName" ) );
		Assert.Equal( "Red Dragon", GameSession.LabelText( "MonsterCollectionInfoUI/MonsterName" ) );
		Assert.Equal( "Mastery (3/3)", GameSession.LabelText( "MonsterCollectionInfoUI/Mastery" ) );
		GameSession.Click( "MonsterCollectionInfoUI/RewardButton" );
		// The reward arrives as 10 cash in the client inventory, and the server moves monster
		// 70002 on from entry 6003 to 6004.
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Cash == 10 );
		Assert.Equal( 6004, account.Collections.Single( c => c.m_nMonsterID == 70002 ).m_nCollectionID );
		// A second click gives nothing, and GameCash stays at 10.
		GameSession.Click( "MonsterCollectionInfoUI/RewardButton" );
		GameSession.Step( 10 );
		Assert.Equal( 10, account.GameCash );

		GameSession.Click( "MonsterCollectionInfoUI/Button_Close" );
		GameSession.Click( "MonsterCollectionUI/Button_Close" );
	}

	[Fact]
	public void SkillTree_LearnsRaisesAndSlotsASkill_PayingItsGold()
	{
		GameServer.Account account = InVillage( null, 1 );
		GameServer.Character warrior = account.Characters[0];

		OpenLobbyMenu( "Button_Skill" );
		GameSession.StepUntil( () => GameSession.IsShown( "SkillTreeItemView/SkillTreeItem01/SkillName" ) );
		// The first tree item is Whirlwind, skill 1010 in the checks below.
		Assert.Equal( "Whirlwind", GameSession.LabelText( "SkillTreeItemView/SkillTreeItem01/SkillName" ) );

		GameSession.Click( "SkillTreeItemView/SkillTreeItem01" );
		Assert.Equal( "Learn", GameSession.LabelText( "SkillTreeSkillGetUI/btn_action/ButtonText" ) );
		// While the skill is unlearnt, the item shows its lock and the action reads Learn.
		Assert.True( GameSession.IsShown( "SkillTreeItemView/SkillTreeItem01/Lock" ) );
		GameSession.Click( "SkillTreeSkillGetUI/btn_action" );
		// Learning costs 100 gold: 10000 to 9900.
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Gold == 9900 );
		GameSession.Step( 2 );
		Assert.False( GameSession.IsShown( "SkillTreeItemView/SkillTreeItem01/Lock" ) );
		Assert.Equal( "Lv.1", GameSession.LabelText( "SkillTreeItemView/SkillTreeItem01/SkillLevel" ) );
		GameSession.Click( "SkillTreeSkillGetUI/Button_Close" );

		GameSession.Click( "SkillTreeItemView/SkillTreeItem01" );
		GameSession.Click( "SkillTreeSkillLevelUI/btn_action" );
		GameSession.StepUntil( () => GameSession.LabelText( "SkillTreeItemView/SkillTreeItem01/SkillLevel" ) == "Lv.2" );
		// Raising it to level 2 costs 300 more: 9900 to 9600.
		Assert.Equal( 9600, Task<PlayerTask>.Instance.Inventory.Gold );

		// Into the first skill slot; the third is locked below level 20 and takes nothing.
		GameSession.Click( "SkillTreeSkillLevelUI/btn_action3" );
		GameSession.Click( "Controller/Slot4" );
		GameSession.Click( "Controller/Slot2" );
		// The skill ends in slot 2, both on the client's actor and on the server's character, at
		// level 2.
		GameSession.StepUntil( () => DnActor.s_LocalActor.SkillUser.GetSlotIndex( 1010 ) == 2 );
		Assert.Equal( 2, warrior.Skills.Single( s => s.m_nSkillID == 1010 ).m_nSlotIndex );
		Assert.Equal( 2, warrior.Skills.Single( s => s.m_nSkillID == 1010 ).m_nLevel );
		Assert.True( GameSession.IsShown( "SkillTreeItemView/SkillTreeItem01/SkillEquip" ) );

		GameSession.Click( "SkillTreeUI/Button_Close" );
	}

	// The rows of the skill level-up list by what each offers ("Charge Lv.1").
	static System.Collections.Generic.Dictionary<string, GameObject> Offered()
	{
		// Only active rows are keyed, by their name and level labels joined with a space; a later
		// row with the same text replaces the earlier one.
		Transform grid = GameHost.Find( "SkillLevelUpUI/Panel/UIGrid" ).transform;
		System.Collections.Generic.Dictionary<string, GameObject> rows = new System.Collections.Generic.Dictionary<string, GameObject>();
		foreach( Transform row in grid )
		{
			if( row.gameObject.activeInHierarchy )
				rows[row.Find( "SkillName" ).GetComponent<UILabel>().text + " " + row.Find( "SkillLevel" ).GetComponent<UILabel>().text] = row.gameObject;
		}
		return rows;
	}

	[Fact]
	public void SkillLevelUpList_OffersWhatTheLevelAndTheNeededSkillAllow_AndRaisesThePickedSkill()
	{
		GameServer.Account account = InVillage( null, 1 );

		// The character window's skill page opens it (SkillPointItem) in the window's place.
		GameSession.Click( "HUD_MainMenuUI/Button_SkillInfo" );
		GameSession.Click( "CharacterUI/SkillPage/SkillPoint" );
		GameSession.StepUntil( () => GameSession.IsShown( "SkillLevelUpUI/Panel/UIGrid/SkillLevelUpItem(Clone)/SkillName" ) );
		Assert.False( GameSession.IsShown( "CharacterUI" ) );

		// Charge needs Whirlwind: until Whirlwind is learnt, Whirlwind alone is offered.
		Assert.Equal( new[] { "Whirlwind Lv.1" }, Offered().Keys.ToArray() );
		GameSession.Click( GameHost.PathOf( Offered()["Whirlwind Lv.1"] ) );
		GameSession.StepUntil( () => DnActor.s_LocalActor.SkillUser.GetSkill( 1010, true ) != null );
		GameSession.Step( 2 );
		// Learning Whirlwind makes Charge available and offers Whirlwind's next level; the keys
		// are sorted because the grid's order is not checked.
		Assert.Equal( new[] { "Charge Lv.1", "Whirlwind Lv.2" }, Offered().Keys.OrderBy( k => k ).ToArray() );

		// Whirlwind's third level needs level 3: only Charge is left.
		GameSession.Click( GameHost.PathOf( Offered()["Whirlwind Lv.2"] ) );
		GameSession.StepUntil( () => DnActor.s_LocalActor.SkillUser.GetSkill( 1010, true ).GetLevel() == 2 );
		GameSession.Step( 2 );
		Assert.Equal( new[] { "Charge Lv.1" }, Offered().Keys.ToArray() );
		// Gold paid: 100 to learn and 300 to raise, leaving 9600.
		Assert.Equal( 10000 - 100 - 300, account.Gold );
		GameSession.Click( "SkillLevelUpUI/Button_Close" );
		// Closing the list brings back the character window's skill page.
		Assert.True( GameSession.IsShown( "CharacterUI/SkillPage" ) );
		GameSession.Click( "CharacterUI/Button_Close" );
	}

	[Fact]
	public void SkillCardDeck_PutsACardInASlot_AndTakesItOut()
	{
		long whirlwind = 0;
		GameServer.Account account = InVillage( a =>
		{
			// The serial of the 60001 item is kept to compare with the deck; 60003 is the card
			// tried on the passive tab at the end.
			whirlwind = Server.State.AddItem( a, 60001 ).SerialID;
			Server.State.AddItem( a, 60003 );
		}, 1 );
		// A reference to the server character's deck array, so later reads see what the server
		// stores there.
		long[] deck = account.Characters[0].CardDeck;

		GameSession.Click( "HUD_MainMenuUI/Button_SkillCard" );
		GameSession.Click( "UITable/CardSlot(Clone)" );
		Assert.Equal( "Whirlwind Card", GameSession.LabelText( "SkillCardInfoUI/Label_CardName" ) );
		GameSession.Click( "SkillCardInfoUI/Button_Equip" );
		// Equip marks the free slots with an arrow, and slot 1 takes the card.
		Assert.True( GameSession.IsShown( "Deck/Slot1/Arrow" ) );
		GameSession.Click( "Deck/Slot1" );
		GameSession.StepUntil( () => deck[1] == whirlwind && GameSession.IsShown( "Deck/Slot1/Level" ) );
		Assert.Equal( "Lv. 1", GameSession.LabelText( "Deck/Slot1/Level" ) );

		GameSession.Click( "UITable/CardSlot(Clone)" );
		// Equip on the same card again takes it off and empties slot 1.
		GameSession.Click( "SkillCardInfoUI/Button_Equip" );
		GameSession.StepUntil( () => !GameSession.IsShown( "Deck/Slot1/Level" ) );
		Assert.Equal( 0, deck[1] );

		// A card sold brings its price.
		GameSession.Click( "UITable/CardSlot(Clone)" );
		GameSession.Click( "SkillCardInfoUI/Button_Sell" );
		// Selling adds 100 gold, 10000 to 10100; the card leaves the server inventory and the
		// page.
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Gold == 10100 );
		Assert.DoesNotContain( account.Inventory, i => i.SerialID == whirlwind );
		GameSession.StepUntil( () => !GameSession.IsShown( "UITable/CardSlot(Clone)" ) && !GameSession.IsShown( "SkillCardInfoUI/Button_Close" ) );

		// Iron Skin needs level 10: the page refuses it.
		GameSession.Click( "SkillCardUI/Tabs/Tab_Passive" );
		GameSession.Click( "UITable/CardSlot(Clone)" );
		GameSession.Click( "SkillCardInfoUI/Button_Equip" );
		Assert.Equal( "This card cannot be equipped yet.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		GameSession.Click( "SkillCardInfoUI/Button_Close" );
		GameSession.Click( "SkillCardUI/Button_Close" );
		// No card is left in any deck slot.
		Assert.All( deck, card => Assert.Equal( 0, card ) );
	}

	[Fact]
	public void Missions_CountWhatThePlayerDoes_AndGiveTheirRewardOnce()
	{
		GameServer.Account account = InVillage( null, 1 );

		// What GachaStoreUI (w-shop's) counts after a draw with dragon stones; the login was the day's visit.
		Task<AchievementTask>.Instance.AddCount( DnAchievement.eTYPE.GACHA, 1 );
		Task<AchievementTask>.Instance.AddCount( DnAchievement.eTYPE.GACHA_USE_CASH, 1 );
		// Those two counts and the day's visit make three missions ready to claim.
		GameSession.StepUntil( () => GameUIGuide.sMissionCount == 3 );

		OpenLobbyMenu( "Button_Mission" );
		// Mission 60002 stands at 1 of 3, while 60001 and 20102 are complete.
		GameSession.StepUntil( () => GameSession.IsShown( "MissionGrid/Mission_60002/Progress" ) && GameSession.LabelText( "MissionGrid/Mission_60002/Progress" ) == "1/3" );
		Assert.Equal( "Try the gacha once", GameSession.LabelText( "MissionGrid/Mission_60001/Name" ) );
		Assert.Equal( "1/1", GameSession.LabelText( "MissionGrid/Mission_60001/Progress" ) );
		Assert.Equal( "Gold x500", GameSession.LabelText( "MissionGrid/Mission_60001/Reward" ) );
		Assert.Equal( "1/1", GameSession.LabelText( "MissionGrid/Mission_20102/Progress" ) );

		// The reward is told by the achievement's toast (AchievementClearUI).
		GameSession.Click( "MissionGrid/Mission_60001/Button_Reward" );
		GameSession.StepUntil( () => GameSession.LabelText( "MissionGrid/Mission_60001/Progress" ) == "Done" );
		GameSession.StepUntil( () => GameSession.IsShown( "AchievementClear_UI/Text_Message" ) );
		Assert.Equal( "Try the gacha once", GameSession.LabelText( "AchievementClear_UI/Text_Message" ) );
		Assert.Equal( "500", GameSession.LabelText( "AchievementClear_UI/Text_ResultCount" ) );
		// Claimed once: 500 gold, 10000 to 10500, shown on the HUD with a thousands separator; the
		// ready count drops to 2.
		Assert.Equal( 10500, account.Gold );
		GameSession.StepUntil( () => GameSession.LabelText( "HUD_GoldCash/Button_Gold/Label_Gold" ) == "10,500" );
		GameSession.StepUntil( () => GameUIGuide.sMissionCount == 2 );
		GameSession.Click( "AchievementClear_UI/Button_Close" );
		Assert.False( GameSession.IsShown( "AchievementClear_UI/Text_Message" ) );

		// The lasting missions' tab.
		GameSession.Click( "MissionListUI/Tabs/Tab_Infinity" );
		// The lasting tab lists 60003 unstarted and 20101 complete, with its Exp reward.
		GameSession.StepUntil( () => GameSession.IsShown( "MissionGrid/Mission_60003/Progress" ) && GameSession.LabelText( "MissionGrid/Mission_60003/Progress" ) == "0/1" );
		Assert.Equal( "Exp x300", GameSession.LabelText( "MissionGrid/Mission_20101/Reward" ) );
		Assert.Equal( "1/1", GameSession.LabelText( "MissionGrid/Mission_20101/Progress" ) );
		GameSession.Click( "MissionListUI/Button_Close" );
	}

	[Fact]
	public void Attendance_TakesTodayOnce_AndShowsTheCalendarWithTodaysReward()
	{
		GameServer.Account account = InVillage( a =>
		{
			DnAttendanceCheckInfo yesterday = new DnAttendanceCheckInfo();
			// A check dated one day back makes today's the second.
			yesterday.m_nAttendanceCheckDate = GameServer.ServerState.Now - GameServer.ServerState.DAY_SECONDS;
			a.AttendanceChecks.Add( yesterday );
		}, 1 );
		// The key count as the server holds it before today's reward is taken.
		short keys = account.TimeCounts.Single( t => t.m_nType == (byte)eTIME_COUNT.KEY ).m_nCurrentCount;

		GameSession.Click( "HUD_LobbyUI_Left/Btn_Event" );
		GameSession.StepUntil( () => GameSession.IsShown( "Event_RewardPopUI/OneItem/Item0/Value" ) );
		Assert.Equal( "Key", GameSession.LabelText( "Event_RewardPopUI/OneItem/Item0/Name" ) );
		Assert.Equal( "x2", GameSession.LabelText( "Event_RewardPopUI/OneItem/Item0/Value" ) );
		Assert.Equal( 2, account.AttendanceChecks.Count );
		// Today's reward of two keys is added on the server and shown on the HUD.
		Assert.Equal( keys + 2, account.TimeCounts.Single( t => t.m_nType == (byte)eTIME_COUNT.KEY ).m_nCurrentCount );
		GameSession.StepUntil( () => GameSession.LabelText( "HUD_GoldCash/Button_Key/Label_Key" ) == ( keys + 2 ).ToString() );

		GameSession.Click( "Event_RewardPopUI/Button_Close" );
		GameSession.Step( 15 );
		// Day 2 of the calendar is ticked, day 3 is not yet, and day 3 shows its reward of 10.
		Assert.True( GameHost.Find( "Grid/EventObject_Add2/Check" ).GetComponent<UISprite>().enabled );
		Assert.False( GameHost.Find( "Grid/EventObject_Add3/Check" ).GetComponent<UISprite>().enabled );
		Assert.Equal( "+10", GameSession.LabelText( "Grid/EventObject_Add3/RewardCnt" ) );

		// Today is taken: asking again changes nothing.
		GameSession.Click( "HUD_LobbyUI_Left/Btn_Event" );
		GameSession.Step( 20 );
		Assert.Equal( 2, account.AttendanceChecks.Count );
		Assert.False( GameSession.IsShown( "Event_RewardPopUI/OneItem" ) );

		GameSession.Click( "EventUI/Tabs/Btn_Ongoing" );
		// No EventObject_Add1 shows on the ongoing tab.
		Assert.False( GameSession.IsShown( "Grid/EventObject_Add1" ) );
		GameSession.Click( "EventUI/Button_Close" );
		GameSession.Step( 15 );
	}

	[Fact]
	public void Keys_ASpentKeyComesBackAfterItsTime_AndTheHudCountsDownToIt()
	{
		GameServer.Account account = InVillage( a =>
		{
			TimeCount key = a.TimeCounts.Single( t => t.m_nType == (byte)eTIME_COUNT.KEY );
			// Eight keys, with the next one due ten seconds after the server's now.
			key.m_nCurrentCount = 8;
			key.m_nUpdateSeconds = GameServer.ServerState.Now + 10;
		}, 1 );
		TimeCountTask counts = Task<TimeCountTask>.Instance;
		Assert.Equal( 8, counts.GetCurrentCount( eTIME_COUNT.KEY ) );
		// The HUD counts down from at most 0:10.
		Assert.Matches( "^0:(0[0-9]|10)$", GameSession.LabelText( "HUD_GoldCash/Button_Key/Time" ) );

		GameSession.StepUntil( () => counts.GetCurrentCount( eTIME_COUNT.KEY ) == 9, 20000 );
		GameSession.Step( 2 );
		Assert.Equal( 9, account.TimeCounts.Single( t => t.m_nType == (byte)eTIME_COUNT.KEY ).m_nCurrentCount );
		// After the refill the countdown starts again, reading 5:00 or just under it after the
		// frames stepped.
		Assert.Matches( "^(5:00|4:5[0-9])$", GameSession.LabelText( "HUD_GoldCash/Button_Key/Time" ) );
	}

	[Fact]
	public void TreasureBoxes_WhoseDayIsOver_StartAgainAtLogin_AndTheMonthlyGoodsComeWithIt()
	{
		InVillage( a =>
		{
			DnTreasureBoxNet box = new DnTreasureBoxNet();
			box.m_nType = 1;
			box.m_nBuyCnt = 3;
			// A box with three buys whose buy expiry passed a minute ago.
			box.m_nBuyExpireDate = GameServer.ServerState.Now - 60;
			a.TreasureBoxes.Add( box );
			DnMonthlyGoodsNet goods = new DnMonthlyGoodsNet();
			goods.m_nMonthlyType = (byte)eMONTHLY_GOODS.MONTHLY_DAY_30;
			// Monthly goods still running for ten more days.
			goods.m_nEndDate = GameServer.ServerState.Now + 10 * GameServer.ServerState.DAY_SECONDS;
			a.MonthlyGoods.Add( goods );
		}, 1 );

		// The login found the box's day over and asked for it again (RESET_TREASURE_BOX).
		GameSession.StepUntil( () => Task<ItemTask>.Instance.m_dicTreasureNet[GameModifire.REGULAR_TREASURE_BOX_TABLE_ID].m_nBuyCnt == 0 );
		// The buy count resets to 0 with an expiry later than the client's current time, and the
		// monthly goods arrive with it.
		Assert.True( Task<ItemTask>.Instance.m_dicTreasureNet[GameModifire.REGULAR_TREASURE_BOX_TABLE_ID].m_nBuyExpireDate > DnDate.CurrentDiffSeconds() );
		Assert.Equal( (byte)eMONTHLY_GOODS.MONTHLY_DAY_30, Task<ItemTask>.Instance.m_arrMonthlyGoodsNet.Single().m_nMonthlyType );
	}
}
