using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// PvP outside the fight, the rankings, the altar of the dragon up to its fight, the dragon road up
/// to a stage's start, and the nests and raids up to the party: against the stand-in's accounts.
/// </summary>
public class PvpRankTests
{
	const int NEST = 70101, RAID = 70201;

	static GameServer.ServerState State
	{
		get { return GameSession.Server.State; }
	}

	// An account with characters of these classes, its records set before it logs in, standing in
	// the village.
	static GameServer.Account Enter( Action<GameServer.Account> setup, params byte[] classes )
	{
		string id = GameSession.NewId( "pvp" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "Pp" ) );
		foreach( byte classID in classes )
			State.CreateCharacter( account, classID );
		if( setup != null )
			setup( account );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_MakeRoom" ) );
		GameSession.Step( 10 );
		return account;
	}

	// Another player: an account with characters of these classes.
	static GameServer.Account Other( params byte[] classes )
	{
		string id = GameSession.NewId( "riv" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "Rv" ) );
		foreach( byte classID in classes )
			State.CreateCharacter( account, classID );
		return account;
	}

	static short Count( GameServer.Account account, eTIME_COUNT type )
	{
		return account.TimeCounts.First( c => c.m_nType == (byte)type ).m_nCurrentCount;
	}

	// Closes the screens of the newer generation left open, and the boxes.
	static void CloseScreens()
	{
		GameSession.DismissBoxes();
		for( int i = 0; i < 5 && MonoSingleton<UIManager>.instance.OpenCount() > 0; ++i )
		{
			MonoSingleton<UIManager>.instance.CloseUI();
			GameSession.Step( 15 );
		}
	}

	static string Slot( int n )
	{
		return "PvPMainMenuUI/Slots/Slot" + n + "/";
	}

	// Puts the account's nth character (from 1) in the team's place through the picker.
	static void PutInTeam( int place, int character )
	{
		GameSession.Click( Slot( place ) + "Button_Select" );
		GameSession.StepUntil( () => GameSession.IsShown( "PvPCharSelectPopUI/SlotList/DragPanel/Grid/CharDragItem" + character ) );
		GameSession.Click( "PvPCharSelectPopUI/SlotList/DragPanel/Grid/CharDragItem" + character );
		GameSession.Click( "PvPCharSelectPopUI/Button_OK" );
		GameSession.StepUntil( () => GameSession.IsShown( Slot( place ) + "CharInfo/Level" ) && !MonoSingleton<UIManager>.instance.IsActiveUI( UIList.PvPCharSelectPopUI ) );
	}

	//================================================================================//
	//	K: PvP																		  //
	//================================================================================//

	[Fact]
	public void K1_TheDungeonMenusPvP_SetsTheTagTeamThroughThePicker_AndTheStandInKeepsItForTheNextLogin()
	{
		GameServer.Account account = Enter( null, 1, 2 );
		long second = account.Slots[1].CharacterUnique;

		GameSession.Click( "HUD_DungeonMenuUI/Button_PvP" );
		GameSession.StepUntil( () => GameSession.IsShown( Slot( 1 ) + "Button_Select" ) );
		Assert.Equal( "Choose", GameSession.LabelText( Slot( 1 ) + "Button_Select/Label" ) );
		Assert.Equal( "5/5", GameSession.LabelText( "PvPMainMenuUI/Ticket" ) );

		PutInTeam( 1, 2 );
		Assert.Equal( new byte[] { 2, 0, 0 }, account.TagMatchCharacterIndex );
		Assert.Equal( second, Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[0] );
		Assert.Equal( "Remove", GameSession.LabelText( Slot( 1 ) + "Button_Select/Label" ) );
		Assert.Equal( "1", GameSession.LabelText( Slot( 1 ) + "CharInfo/Level" ) );
		Assert.Equal( "2", GameSession.LabelText( "PvPMainMenuUI/TagInfo/SelectCharacter1/Label_CharIndex" ) );

		// The same character in another place leaves its first one; a filled place's button
		// takes its character out.
		PutInTeam( 2, 2 );
		Assert.Equal( new byte[] { 0, 2, 0 }, account.TagMatchCharacterIndex );
		PutInTeam( 3, 1 );
		GameSession.Click( Slot( 2 ) + "Button_Select" );
		GameSession.StepUntil( () => account.TagMatchCharacterIndex[1] == 0 && !GameSession.IsShown( Slot( 2 ) + "CharInfo/Level" ) );
		GameSession.Click( "PvPMainMenuUI/Button_Close" );
		GameSession.Step( 15 );

		// Another account's login brings its own team (none), the account's brings its own back.
		Enter( null, 3 );
		Assert.Equal( new long[3], Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs );
		GameSession.LogIn( account.ID, account.Password );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_PvP" ) );
		Assert.Equal( new long[] { 0, 0, account.Slots[0].CharacterUnique }, Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs );
	}

	[Fact]
	public void K2_ATagMatch_TakesATicket_AndGoesToThePvPScene_AgainstTheTeamOfTheRivalNearestInPoints()
	{
		GameServer.Account far = Other( 1 );
		far.Point = 88000;
		GameServer.Account rival = Other( 3, 4 );
		rival.Point = 88870;
		rival.TagMatchCharacterIndex = new byte[] { 2, 0, 0 };
		GameServer.Account account = Enter( a => { a.Point = 88880; a.TagMatchCharacterIndex = new byte[] { 3, 1, 2 }; }, 1, 2, 3 );

		GameSession.Click( "HUD_DungeonMenuUI/Button_PvP" );
		GameSession.StepUntil( () => GameSession.IsShown( "PvPMainMenuUI/Button_TagMatch" ) );
		GameSession.Click( "PvPMainMenuUI/Button_TagMatch" );
		GameSession.StepUntil( () => Application.loadedLevelName == "PvPScene" );

		PvPTask pvp = Task<PvPTask>.Instance;
		Assert.True( pvp.isTagMatch );
		Assert.Equal( rival.AccountUnique, pvp.enemyAccountUnique );
		Assert.Equal( rival.NickName, pvp.enemyNickName );
		// The rival's own tag team first, then its characters in slot order.
		Assert.Equal( new[] { rival.Slots[1].CharacterUnique, rival.Slots[0].CharacterUnique }, pvp.enemyActorBaseList.Select( c => c.CharacterUnique ) );
		Assert.Equal( new[] { account.Slots[2].CharacterUnique, account.Slots[0].CharacterUnique, account.Slots[1].CharacterUnique }, pvp.myFighterUniqueIDs );
		Assert.Equal( 4, Count( account, eTIME_COUNT.PVP ) );
		Assert.Equal( 4, Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.PVP ) );
		Assert.False( MonoSingleton<UIManager>.instance.ContainsStack( UIList.PvPMainMenuUI ) );
	}

	[Fact]
	public void K2_AnAutoMatch_FightsTheCurrentCharacter_AndAMatchWantsATicket_AndATagMatchAFullTeam()
	{
		GameServer.Account rival = Other( 2 );
		rival.Point = 77770;
		GameServer.Account account = Enter( a => { a.Point = 77777; a.TagMatchCharacterIndex = new byte[] { 1, 0, 0 }; }, 1 );

		GameSession.Click( "HUD_DungeonMenuUI/Button_PvP" );
		GameSession.StepUntil( () => GameSession.IsShown( "PvPMainMenuUI/Button_TagMatch" ) );
		GameSession.Click( "PvPMainMenuUI/Button_TagMatch" );
		Assert.Equal( "Put a character in each place of the team.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		Assert.Equal( 5, Count( account, eTIME_COUNT.PVP ) );

		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.PVP, 0 );
		GameSession.Click( "PvPMainMenuUI/Button_AutoMatch" );
		Assert.Equal( "No entries are left today.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();

		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.PVP, 5 );
		GameSession.Click( "PvPMainMenuUI/Button_AutoMatch" );
		GameSession.StepUntil( () => Application.loadedLevelName == "PvPScene" );
		Assert.False( Task<PvPTask>.Instance.isTagMatch );
		Assert.Equal( new[] { rival.Slots[0].CharacterUnique }, Task<PvPTask>.Instance.enemyActorBaseList.Select( c => c.CharacterUnique ) );
		Assert.Equal( new[] { account.CurrentCharacterUnique }, Task<PvPTask>.Instance.myFighterUniqueIDs );
		Assert.Equal( 4, Count( account, eTIME_COUNT.PVP ) );
	}

	//================================================================================//
	//	J: rankings																	  //
	//================================================================================//

	static string Row( int n )
	{
		return "RankUI/RankDragPanel/UIGrid/RankDragItem" + n + "/";
	}

	static void Cleared( GameServer.Account account, byte stars )
	{
		DungeonClearInfo info = new DungeonClearInfo();
		info.m_nDungeonTableID = 70001;
		info.m_nClearRank = stars;
		account.DungeonClears.Add( info );
	}

	[Fact]
	public void J1_TheLobbyMenusRanking_ShowsATabsFirstPage_MyOwnPage_AndARowsCharacter()
	{
		// Ten players with more stage stars than the account: its place is on the second page.
		GameServer.Account[] ahead = Enumerable.Range( 0, RankingTask.RANKING_PAGE_SIZE ).Select( i => Other( 2 ) ).ToArray();
		for( int i = 0; i < ahead.Length; ++i )
			Cleared( ahead[i], (byte)( 200 + i ) );
		ahead[9].Slots[0].Level = 7;
		ahead[9].TeamLevel = 97;
		GameServer.Account account = Enter( a => { Cleared( a, 150 ); a.TeamLevel = 96; }, 1 );

		GameSession.Click( "HUD_LobbyMenuUI/OpenBtn" );
		GameSession.Click( "HUD_LobbyMenuUI/Btns/BtnObjs/Button_Rank" );
		GameSession.StepUntil( () => GameSession.IsShown( Row( RankingTask.RANKING_PAGE_SIZE ) + "Label_Name" ) );
		Assert.Equal( "Stage Stars", GameSession.LabelText( "RankUI/Tabs/RankTab_DUNGEON_CLEAR_RANK_WORLD/Label" ) );
		Assert.Equal( ahead[9].NickName, GameSession.LabelText( Row( 1 ) + "Label_Name" ) );
		Assert.Equal( "209", GameSession.LabelText( Row( 1 ) + "Label_Score" ) );
		// The first row is chosen: its player's character comes (CHAR_INFO) with its equipment.
		GameSession.StepUntil( () => GameSession.IsShown( "RankUI/_EquipInfoParent/CharSelectEquipInfo/_EquipInfo/_DetailInfo/LevelLabel" ) );
		Assert.Equal( "Lv.7", GameSession.LabelText( "RankUI/_EquipInfoParent/CharSelectEquipInfo/_EquipInfo/_DetailInfo/LevelLabel" ) );

		// My own place: page 0 asks for the page that holds it.
		GameSession.Click( "RankUI/Button_MyRank" );
		GameSession.StepUntil( () => GameSession.IsShown( Row( 1 ) + "Label_Name" ) && GameSession.LabelText( Row( 1 ) + "Label_Score" ) != "209" );
		Assert.Equal( 2, Task<RankingTask>.Instance.ReceivedPage );
		RankDragItem mine = GameObject.FindObjectsOfType<RankDragItem>().Single( r => r.isMine );
		Assert.Equal( "150", mine.rankInfo.m_nPoint.ToString() );
		Assert.True( mine.isSelect );

		// Another tab: the team levels.
		GameSession.Click( "RankUI/Tabs/RankTab_TEAM_LEVEL" );
		GameSession.StepUntil( () => GameSession.IsShown( Row( 2 ) + "Label_Name" ) && GameSession.LabelText( Row( 1 ) + "Label_Name" ) == ahead[9].NickName );
		Assert.Equal( account.NickName, GameSession.LabelText( Row( 2 ) + "Label_Name" ) );
		Assert.Equal( "96", GameSession.LabelText( Row( 2 ) + "Label_Score" ) );

		GameSession.Click( "RankUI/Button_Close" );
		Assert.False( GameSession.IsShown( "RankUI/Button_Close" ) );
	}

	//================================================================================//
	//	M: the altar of the dragon													  //
	//================================================================================//

	const string ALTAR = "EnterAltarOfDragonUI/";

	static void OpenAltar()
	{
		GameSession.Click( "HUD_DungeonMenuUI/Button_AltarOfDragon" );
		GameSession.StepUntil( () => GameSession.IsShown( ALTAR + "Button_Start" ) );
		GameSession.Step( 5 );
	}

	// Puts the account's nth character (from 1) in the party's place through the picker.
	static void PutInParty( int place, int character )
	{
		GameSession.Click( ALTAR + "CharacterSlots/CharacterSlot" + place + "/SelectBtn" );
		// The picker's items share one name: the click goes to the item itself.
		GameSession.StepUntil( () => GameObject.FindObjectsOfType<CharacterSelectItem>().Length >= character );
		GameSession.Step( 5 );
		UICamera.Click( GameObject.FindObjectsOfType<CharacterSelectItem>()[character - 1].gameObject );
		GameSession.Click( "CharacterSelectUI/MainPanel/Button_Select" );
		GameSession.StepUntil( () => GameSession.IsShown( ALTAR + "CharacterSlots/CharacterSlot" + place + "/CharacterInfo/NameLabel" ) );
	}

	[Fact]
	public void M1_TheAltarsParty_GoesInForATicketAndItsPlacesGold_AndTheResetTakesTheAltarBackToItsFirstStage()
	{
		GameServer.Account account = Enter( a => a.AltarStage = 3, 1, 2, 3 );
		OpenAltar();
		Assert.Equal( "Stage 3/3", GameSession.LabelText( ALTAR + "ProgressStageLabel" ) );
		Assert.Equal( "Continue", GameSession.LabelText( ALTAR + "Button_Start/Label" ) );
		Assert.Equal( "3/3", GameSession.LabelText( ALTAR + "StartInfo/CountLabel" ) );

		GameSession.Click( ALTAR + "Btn_InitStage" );
		GameSession.StepUntil( () => GameSession.LabelText( ALTAR + "Button_Start/Label" ) == "Start" );
		Assert.Equal( 1, account.AltarStage );
		Assert.False( GameHost.Find( ALTAR + "Btn_InitStage" ).GetComponent<BoxCollider>().enabled );

		// The current character stands in the first place; the second costs 1000 gold. The party
		// goes to the altar (AltarRoadTests: its fights).
		PutInParty( 2, 2 );
		GameSession.StepUntil( () => GameSession.LabelText( ALTAR + "StartInfo/CostLabel" ) == "1000" );
		GameSession.Click( ALTAR + "Button_Start" );
		GameSession.StepUntil( () => Application.loadedLevelName == "AltarOfDragonScene" );
		Assert.Equal( 2, Count( account, eTIME_COUNT.ALTAR_DRAGON ) );
		Assert.True( Task<PlayerTask>.Instance.Inventory.Gold == 9000 && Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.ALTAR_DRAGON ) == 2 );
	}

	[Fact]
	public void M1_TheAltarWantsTwoCharacters_AndAnEntryLeft()
	{
		GameServer.Account account = Enter( a => a.TimeCounts.First( c => c.m_nType == (byte)eTIME_COUNT.ALTAR_DRAGON ).m_nCurrentCount = 0, 1, 2 );
		OpenAltar();
		Assert.Equal( "No entries left.", GameSession.LabelText( ALTAR + "StartInfo/NotEnoughChaCountLabel" ) );
		GameSession.Click( ALTAR + "Button_Start" );
		Assert.Equal( "No entries are left today.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		GameSession.Click( ALTAR + "Button_Close" );

		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.ALTAR_DRAGON, 3 );
		OpenAltar();
		Assert.Equal( "At least two characters must go.", GameSession.LabelText( ALTAR + "StartInfo/NotEnoughChaCountLabel" ) );
		GameSession.Click( ALTAR + "Button_Start" );
		Assert.Equal( "Choose at least two characters.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		GameSession.Click( ALTAR + "Button_Close" );
		Assert.Equal( 10000, account.Gold );
	}

	[Fact]
	public void M2_TheAltarsSearch_FindsTheRivalsNearestInTeamLevel_WhoseCardShowsTheCharacter_AndThePickIsTold()
	{
		GameServer.Account first = Other( 2 );
		first.TeamLevel = 93;
		first.Slots[0].Level = 9;
		GameServer.Account second = Other( 3 );
		second.TeamLevel = 92;
		GameServer.Account account = Enter( a => a.TeamLevel = 93, 1, 2 );
		AltarOfDragonTask altar = Task<AltarOfDragonTask>.Instance;

		// What the altar's frame does as the party comes in: a search, and the rivals to pick from.
		altar.RequestAltarAutoMatch();
		GameSession.StepUntil( () => altar.enemyActorBaseList.Count > 0 );
		Assert.Equal( 9000, account.Gold );
		Assert.Equal( 1, altar.CharacterFindCount );
		Assert.Equal( new[] { first.Slots[0].CharacterUnique, second.Slots[0].CharacterUnique }, altar.enemyActorBaseList.Take( 2 ).Select( c => c.CharacterUnique ) );
		AltarCharacterSelectUI.Instance.Open( AltarCharacterSelectUI.State.Enermy );
		AltarCharacterSelectUI.Instance.RefindCB = altar.RequestAltarAutoMatch;
		string slot = "AltarCharacterSelectUI/MainPanel/CharacterSlots/AltarCharacterSlot(Clone)1/";
		GameSession.StepUntil( () => GameSession.IsShown( slot + "NickName" ) );
		Assert.Equal( first.NickName, GameSession.LabelText( slot + "NickName" ) );
		Assert.StartsWith( "Lv. 9 ", GameSession.LabelText( slot + "CharInfoLabel" ) );
		Assert.Equal( "2/3", GameSession.LabelText( "AltarCharacterSelectUI/ReFindInfo/LimitFindCountLabel" ) );
		Assert.Equal( "1000", GameSession.LabelText( "AltarCharacterSelectUI/ReFindInfo/CostLabel" ) );

		// The rival's card, and its pick.
		GameSession.Click( slot + "CharacterView" );
		Assert.StartsWith( "Lv. 9 ", GameSession.LabelText( "CharacterInfoSimpleUI/TitleLabel" ) );
		GameSession.Click( "CharacterInfoSimpleUI/Button_Close" );
		GameSession.Click( slot + "SelectBtn" );
		GameSession.StepUntil( () => account.AltarRival == first.Slots[0].CharacterUnique );

		// A new search.
		GameSession.Click( "AltarCharacterSelectUI/ReFindInfo/Button_ReFind" );
		GameSession.StepUntil( () => altar.CharacterFindCount == 2 );
		Assert.Equal( 8000, account.Gold );
		Assert.Equal( 0, account.AltarRival );
		AltarCharacterSelectUI.Instance.Close();
	}

	//================================================================================//
	//	O: nests and raids															  //
	//================================================================================//

	static void ClearedStage( GameServer.Account account, int stage )
	{
		DungeonClearInfo info = new DungeonClearInfo();
		info.m_nDungeonTableID = stage;
		info.m_nClearRank = 1;
		account.DungeonClears.Add( info );
	}

	[Fact]
	public void O1_ANestFromTheDungeonMenu_ShowsItsInformation_ThenTheNestsParty_WhoseEntryAsksForTheNest()
	{
		GameServer.Account account = Enter( a => ClearedStage( a, 70001 ), 1 );

		GameSession.Click( "HUD_DungeonMenuUI/Button_Nest" );
		GameSession.Click( "EnterNestSelectUI/ListPanel/Grid/Node0" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterNestShowInfoUI/Button_Enter" ) && !GameSession.IsShown( "EnterNestSelectUI/Button_Close" ) );
		Assert.Equal( "Nest of Flames", GameSession.LabelText( "EnterNestShowInfoUI/Nest_DungeonName" ) );
		Assert.Equal( "Boss: Red Dragon", GameSession.LabelText( "EnterNestShowInfoUI/Nest_DragonName" ) );
		Assert.Equal( "Keys: 3", GameSession.LabelText( "EnterNestShowInfoUI/Nest_NestValue" ) );

		GameSession.Click( "EnterNestShowInfoUI/Button_Enter" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonPartyUI/Button_Enter" ) && !GameSession.IsShown( "EnterNestShowInfoUI/Button_Enter" ) );
		Assert.Equal( NEST, Task<DungeonTask>.Instance.DungeonTableID );

		// The nest's party goes back to the nest's information (the renewed one), and in again.
		GameSession.Click( "EnterDungeonPartyUI/Button_Close" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterRaid_NestInfoUIRE/Btn_Enter" ) );
		Assert.Equal( "Nest of Flames", GameSession.LabelText( "EnterRaid_NestInfoUIRE/DungeonName" ) );
		GameSession.Click( "EnterRaid_NestInfoUIRE/Btn_Enter" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonPartyUI/Button_Enter" ) );
		GameSession.Step( 10 );
		GameSession.Click( "EnterDungeonPartyUI/Button_Enter" );
		GameSession.StepUntil( () => Application.loadedLevelName == "DungeonScene" );
		Assert.Equal( NEST, account.EnteredDungeonTableID );
		Assert.Equal( 7, Count( account, eTIME_COUNT.KEY ) );
		CloseScreens();
	}

	[Fact]
	public void O2_ARaidFromTheDungeonMenu_GoesThroughItsStageInformationToTheParty_AndTheRenewedListToo()
	{
		GameServer.Account account = Enter( a => ClearedStage( a, 70002 ), 1 );

		// The renewed list, as the rankings' shortcut to raids opens it (RankUI.GoRaid).
		MonoSingleton<UIManager>.instance.OpenUI( UIList.EnterRaidSelectUIRE );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterRaidSelectUIRE/Main/ListPanel/Grid/UIDungeonListNodeRE/BossName" ) );
		Assert.Equal( "Red Dragon", GameSession.LabelText( "EnterRaidSelectUIRE/Main/ListPanel/Grid/UIDungeonListNodeRE/BossName" ) );
		Assert.Equal( "3", GameSession.LabelText( "EnterRaidSelectUIRE/Main/ListPanel/Grid/UIDungeonListNodeRE/CostValue" ) );
		GameSession.Click( "EnterRaidSelectUIRE/Main/ListPanel/Grid/UIDungeonListNodeRE" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonStageInfoUIRE/Btn_Next" ) );
		Assert.Equal( RAID, Task<DungeonTask>.Instance.DungeonTableID );
		MonoSingleton<UIManager>.instance.CloseUI();
		GameSession.StepUntil( () => GameSession.IsShown( "EnterRaidSelectUIRE/Panel/Sub_Frame/Btn_Back" ) );
		GameSession.Click( "EnterRaidSelectUIRE/Panel/Sub_Frame/Btn_Back" );
		GameSession.StepUntil( () => !MonoSingleton<UIManager>.instance.IsActiveUI( UIList.EnterRaidSelectUIRE ) );

		GameSession.Click( "HUD_DungeonMenuUI/Button_Raid" );
		GameSession.Click( "EnterRaidSelectUI/ListPanel/Grid/Node0" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonStageInfoUI/Btn_Next" ) );
		GameSession.Step( 5 );
		GameSession.Click( "EnterDungeonStageInfoUI/Btn_Next" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonPartyUI/Button_Enter" ) );
		GameSession.Step( 10 );
		GameSession.Click( "EnterDungeonPartyUI/Button_Enter" );
		GameSession.StepUntil( () => Application.loadedLevelName == "DungeonScene" );
		Assert.Equal( RAID, account.EnteredDungeonTableID );
		Assert.Equal( 7, Count( account, eTIME_COUNT.KEY ) );
		CloseScreens();
	}

	//================================================================================//
	//	N: the dragon road															  //
	//================================================================================//

	[Fact]
	public void N1_TheLoginTellsTheRoad_AndTheNextStagesViewStartsItsNextStageForItsKeys_NotWithTooFew()
	{
		GameServer.Account account = Enter( a => { a.DragonRoadPresetID = 130300; a.DragonRoadStage = 2; }, 1 );
		DragonRoadTask road = Task<DragonRoadTask>.Instance;
		Assert.Equal( 130300, road.PresetID );
		Assert.Equal( 2, road.StageNum );

		// From the village's road button: too few keys first.
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, 2 );
		account.TimeCounts.First( c => c.m_nType == (byte)eTIME_COUNT.KEY ).m_nCurrentCount = 2;
		GameSession.Click( "HUD_LobbyUI_Left/Btn_DragonRoad" );
		Assert.Equal( "3", GameSession.LabelText( "DL_NextStageRewardViewUI/Stage" ) );
		Assert.Equal( "A dragon's box", GameSession.LabelText( "DL_NextStageRewardViewUI/RewardDesc" ) );
		GameSession.Click( "DL_NextStageRewardViewUI/Btn_Next" );
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel/Message" ) );
		Assert.Equal( "ErrorCode : " + GameServer.DragonRoadCommands.NOT_ENOUGH_KEY, GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		Assert.Equal( 0, road.CurrentStageTableID );
		GameSession.DismissBoxes();

		account.TimeCounts.First( c => c.m_nType == (byte)eTIME_COUNT.KEY ).m_nCurrentCount = 5;
		GameSession.StepUntil( () => !MonoSingleton<UIManager>.instance.IsActiveUI( UIList.DL_NextStageRewardViewUI ) );
		GameSession.Click( "HUD_LobbyUI_Left/Btn_DragonRoad" );
		GameSession.Click( "DL_NextStageRewardViewUI/Btn_Next" );
		GameSession.StepUntil( () => Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.KEY ) == 2 );
		Assert.Equal( 130303, road.CurrentStageTableID );
		Assert.Equal( 2, Count( account, eTIME_COUNT.KEY ) );
	}
}
