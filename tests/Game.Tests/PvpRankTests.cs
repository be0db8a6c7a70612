/*
 * Drives the client through the PvP menu, the rankings and the altar against a test server whose
 * account records are written directly before login. Each test builds accounts on
 * GameSession.Server.State, logs one in through Enter, clicks UI object paths and steps frames
 * until a condition holds, then checks both the server's account fields and the client's task
 * singletons. Other makes accounts that never log in, so they only exist for searches and rankings
 * to find. Count reads the server's side of a daily counter, while TimeCountTask holds the
 * client's.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// PvP outside the fight, the rankings, and the altar of the dragon's entry and rival search:
/// against the stand-in's accounts.
/// </summary>
public class PvpRankTests
{
	/// <summary>
	/// Read afresh on each access, so accounts are always made on the server the session holds at
	/// that moment.
	/// </summary>
	static GameServer.ServerState State
	{
		get { return GameSession.Server.State; }
	}

	// An account with characters of these classes, its records set before it logs in, standing in
	// the village.
	static GameServer.Account Enter( Action<GameServer.Account> setup, params byte[] classes )
	{
		// A fresh id per call keeps accounts from colliding; the id serves as both login fields
		// given to LogIn below.
		string id = GameSession.NewId( "pvp" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "Pp" ) );
		foreach( byte classID in classes )
			State.CreateCharacter( account, classID );
		// Runs after the characters exist but before login, so whatever it changes is what the
		// client receives when it logs in.
		if( setup != null )
			setup( account );
		GameSession.LogIn( id, id );
		// Login is only finished once the village is loaded and the dungeon menu is on screen;
		// clicks before that would find no button.
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_MakeRoom" ) );
		GameSession.Step( 10 );
		return account;
	}

	// Another player: an account with characters of these classes.
	static GameServer.Account Other( params byte[] classes )
	{
		// No login: the account is only found through searches and rankings.
		string id = GameSession.NewId( "riv" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "Rv" ) );
		foreach( byte classID in classes )
			State.CreateCharacter( account, classID );
		return account;
	}

	static short Count( GameServer.Account account, eTIME_COUNT type )
	{
		// First throws if the account has no counter of that type; the value is the server's,
		// which can differ from the client's after SetCurrentCount.
		return account.TimeCounts.First( c => c.m_nType == (byte)type ).m_nCurrentCount;
	}

	static string Slot( int n )
	{
		// Places count from 1, e.g. Slot(2) gives "PvPMainMenuUI/Slots/Slot2/".
		return "PvPMainMenuUI/Slots/Slot" + n + "/";
	}

	// Puts the account's nth character (from 1) in the team's place through the picker.
	static void PutInTeam( int place, int character )
	{
		// Meant for an empty place; on a filled place the same button removes the character
		// instead, as the team test shows.
		GameSession.Click( Slot( place ) + "Button_Select" );
		GameSession.StepUntil( () => GameSession.IsShown( "PvPCharSelectPopUI/SlotList/DragPanel/Grid/CharDragItem" + character ) );
		GameSession.Click( "PvPCharSelectPopUI/SlotList/DragPanel/Grid/CharDragItem" + character );
		GameSession.Click( "PvPCharSelectPopUI/Button_OK" );
		// Waits for the picker to close as well, so the next click cannot land on the popup.
		GameSession.StepUntil( () => GameSession.IsShown( Slot( place ) + "CharInfo/Level" ) && !MonoSingleton<UIManager>.instance.IsActiveUI( UIList.PvPCharSelectPopUI ) );
	}

	//================================================================================//
	//	K: PvP																		  //
	//================================================================================//

	[Fact]
	public void TheDungeonMenusPvP_SetsTheTagTeamThroughThePicker_AndTheStandInKeepsItForTheNextLogin()
	{
		GameServer.Account account = Enter( null, 1, 2 );
		long second = account.Slots[1].CharacterUnique;

		GameSession.Click( "HUD_DungeonMenuUI/Button_PvP" );
		GameSession.StepUntil( () => GameSession.IsShown( Slot( 1 ) + "Button_Select" ) );
		Assert.Equal( "Choose", GameSession.LabelText( Slot( 1 ) + "Button_Select/Label" ) );
		Assert.Equal( "5/5", GameSession.LabelText( "PvPMainMenuUI/Ticket" ) );

		PutInTeam( 1, 2 );
		// The saved team holds each place's character number from 1, with 0 for an empty place:
		// character 2 in place 1 gives {2, 0, 0}.
		Assert.Equal( new byte[] { 2, 0, 0 }, account.TagMatchCharacterIndex );
		Assert.Equal( second, Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[0] );
		Assert.Equal( "Remove", GameSession.LabelText( Slot( 1 ) + "Button_Select/Label" ) );
		Assert.Equal( "1", GameSession.LabelText( Slot( 1 ) + "CharInfo/Level" ) );
		Assert.Equal( "2", GameSession.LabelText( "PvPMainMenuUI/TagInfo/SelectCharacter1/Label_CharIndex" ) );

		// The same character in another place leaves its first one; a filled place's button
		// takes its character out.
		PutInTeam( 2, 2 );
		// Putting character 2 in place 2 emptied place 1, so a character never holds two places.
		Assert.Equal( new byte[] { 0, 2, 0 }, account.TagMatchCharacterIndex );
		PutInTeam( 3, 1 );
		GameSession.Click( Slot( 2 ) + "Button_Select" );
		GameSession.StepUntil( () => account.TagMatchCharacterIndex[1] == 0 && !GameSession.IsShown( Slot( 2 ) + "CharInfo/Level" ) );
		GameSession.Click( "PvPMainMenuUI/Button_Close" );
		GameSession.Step( 15 );

		// Another account's login brings its own team (none), the account's brings its own back.
		Enter( null, 3 );
		// An account with no saved team gives three zero unique ids, so nothing of the previous
		// login's team remains.
		Assert.Equal( new long[3], Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs );
		GameSession.LogIn( account.ID, account.Password );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_PvP" ) );
		// Place 3 got character 1 at 229 and place 2 was emptied, so only the last entry is
		// filled, with the first slot's character.
		Assert.Equal( new long[] { 0, 0, account.Slots[0].CharacterUnique }, Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs );
	}

	[Fact]
	public void AnAutoMatch_FightsTheCurrentCharacter_AndAMatchWantsATicket_AndATagMatchAFullTeam()
	{
		// Rival 7 points below the account, the only other player set up for the auto match.
		GameServer.Account rival = Other( 2 );
		rival.Point = 77770;
		// Only place 1 of the team is filled, which makes the tag match refuse.
		GameServer.Account account = Enter( a => { a.Point = 77777; a.TagMatchCharacterIndex = new byte[] { 1, 0, 0 }; }, 1 );

		GameSession.Click( "HUD_DungeonMenuUI/Button_PvP" );
		GameSession.StepUntil( () => GameSession.IsShown( "PvPMainMenuUI/Button_TagMatch" ) );
		GameSession.Click( "PvPMainMenuUI/Button_TagMatch" );
		Assert.Equal( "Put a character in each place of the team.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		// The refused tag match took no ticket.
		Assert.Equal( 5, Count( account, eTIME_COUNT.PVP ) );

		// Only the client's count is set, so the refusal that follows comes from the client's
		// check.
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
		// The server's count drops from 5 to 4 once the auto match is made.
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
		// One clear record whose rank is the star count the Stage Stars ranking sorts on.
		info.m_nDungeonTableID = 70001;
		info.m_nClearRank = stars;
		account.DungeonClears.Add( info );
	}

	[Fact]
	public void TheLobbyMenusRanking_ShowsATabsFirstPage_MyOwnPage_AndARowsCharacter()
	{
		// Ten players with more stage stars than the account: its place is on the second page.
		GameServer.Account[] ahead = Enumerable.Range( 0, RankingTask.RANKING_PAGE_SIZE ).Select( i => Other( 2 ) ).ToArray();
		for( int i = 0; i < ahead.Length; ++i )
			Cleared( ahead[i], (byte)( 200 + i ) );
		ahead[9].Slots[0].Level = 7;
		// 97 against the account's 96 puts ahead[9] first and the account second in team levels.
		ahead[9].TeamLevel = 97;
		GameServer.Account account = Enter( a => { Cleared( a, 150 ); a.TeamLevel = 96; }, 1 );

		GameSession.Click( "HUD_LobbyMenuUI/OpenBtn" );
		GameSession.Click( "HUD_LobbyMenuUI/Btns/BtnObjs/Button_Rank" );
		// Waits for the last row of a full page, so every row is filled before reading row 1.
		GameSession.StepUntil( () => GameSession.IsShown( Row( RankingTask.RANKING_PAGE_SIZE ) + "Label_Name" ) );
		Assert.Equal( "Stage Stars", GameSession.LabelText( "RankUI/Tabs/RankTab_DUNGEON_CLEAR_RANK_WORLD/Label" ) );
		Assert.Equal( ahead[9].NickName, GameSession.LabelText( Row( 1 ) + "Label_Name" ) );
		Assert.Equal( "209", GameSession.LabelText( Row( 1 ) + "Label_Score" ) );
		Assert.Equal( "1", GameSession.LabelText( Row( 1 ) + "Label_Rank" ) );
		// The first row is chosen: its player's character comes (CHAR_INFO) with its equipment.
		GameSession.StepUntil( () => GameSession.IsShown( "RankUI/_EquipInfoParent/CharSelectEquipInfo/_EquipInfo/_DetailInfo/LevelLabel" ) );
		Assert.Equal( "Lv.7", GameSession.LabelText( "RankUI/_EquipInfoParent/CharSelectEquipInfo/_EquipInfo/_DetailInfo/LevelLabel" ) );

		// My own place: page 0 asks for the page that holds it.
		GameSession.Click( "RankUI/Button_MyRank" );
		GameSession.StepUntil( () => GameSession.IsShown( Row( 1 ) + "Label_Name" ) && GameSession.LabelText( Row( 1 ) + "Label_Score" ) != "209" );
		// Page size ten and ten players ahead make the account eleventh, on page 2.
		Assert.Equal( 2, Task<RankingTask>.Instance.ReceivedPage );
		RankDragItem mine = GameObject.FindObjectsOfType<RankDragItem>().Single( r => r.isMine );
		Assert.Equal( "150", mine.rankInfo.m_nPoint.ToString() );
		Assert.Equal( "11", GameSession.LabelText( "RankUI/RankDragPanel/UIGrid/" + mine.name + "/Label_Rank" ) );
		Assert.True( mine.isSelect );

		// Another tab: the team levels.
		GameSession.Click( "RankUI/Tabs/RankTab_TEAM_LEVEL" );
		// The tab change is done once row 1 holds the team level leader rather than the stage star
		// leader.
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

	[Fact]
	public void TheAltarWantsTwoCharacters_AndAnEntryLeft()
	{
		// The server's altar counter is zeroed before login, so the client starts with no entries.
		GameServer.Account account = Enter( a => a.TimeCounts.First( c => c.m_nType == (byte)eTIME_COUNT.ALTAR_DRAGON ).m_nCurrentCount = 0, 1, 2 );
		OpenAltar();
		Assert.Equal( "No entries left.", GameSession.LabelText( ALTAR + "StartInfo/NotEnoughChaCountLabel" ) );
		GameSession.Click( ALTAR + "Button_Start" );
		Assert.Equal( "No entries are left today.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		GameSession.Click( ALTAR + "Button_Close" );

		// Gives the client entries, leaving the character choice as the only reason left to
		// refuse.
		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.ALTAR_DRAGON, 3 );
		OpenAltar();
		Assert.Equal( "At least two characters must go.", GameSession.LabelText( ALTAR + "StartInfo/NotEnoughChaCountLabel" ) );
		GameSession.Click( ALTAR + "Button_Start" );
		Assert.Equal( "Choose at least two characters.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.DismissBoxes();
		GameSession.Click( ALTAR + "Button_Close" );
		// The account's gold is still 10000: neither refused start charged anything.
		Assert.Equal( 10000, account.Gold );
	}

	[Fact]
	public void TheAltarsSearch_FindsTheRivalsNearestInTeamLevel_WhoseCardShowsTheCharacter_AndThePickIsTold()
	{
		GameServer.Account first = Other( 2 );
		// Same team level as the account, so nearest; second is one level away and comes after it.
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
		// Wires the refind button to the same search, as the altar's frame would.
		AltarCharacterSelectUI.Instance.RefindCB = altar.RequestAltarAutoMatch;
		string slot = "AltarCharacterSelectUI/MainPanel/CharacterSlots/AltarCharacterSlot(Clone)1/";
		GameSession.StepUntil( () => GameSession.IsShown( slot + "NickName" ) );
		Assert.Equal( first.NickName, GameSession.LabelText( slot + "NickName" ) );
		Assert.StartsWith( "Lv. 9 ", GameSession.LabelText( slot + "CharInfoLabel" ) );
		// Counts down the searches left after one of three.
		Assert.Equal( "2/3", GameSession.LabelText( "AltarCharacterSelectUI/ReFindInfo/LimitFindCountLabel" ) );
		Assert.Equal( "1000", GameSession.LabelText( "AltarCharacterSelectUI/ReFindInfo/CostLabel" ) );

		// The rival's card, and its pick.
		GameSession.Click( slot + "CharacterView" );
		Assert.StartsWith( "Lv. 9 ", GameSession.LabelText( "CharacterInfoSimpleUI/TitleLabel" ) );
		GameSession.Click( "CharacterInfoSimpleUI/Button_Close" );
		// Opened again, the card's friend button keeps its label.
		GameSession.Click( slot + "CharacterView" );
		Assert.Equal( "Add Friend", GameSession.LabelText( "CharacterInfoSimpleUI/BTN_RequestFriend/Label" ) );
		GameSession.Click( "CharacterInfoSimpleUI/Button_Close" );
		GameSession.Click( slot + "SelectBtn" );
		// The pick is stored on the server as the account's rival.
		GameSession.StepUntil( () => account.AltarRival == first.Slots[0].CharacterUnique );

		// A new search.
		GameSession.Click( "AltarCharacterSelectUI/ReFindInfo/Button_ReFind" );
		GameSession.StepUntil( () => altar.CharacterFindCount == 2 );
		Assert.Equal( 8000, account.Gold );
		// The new search clears the previous pick back to 0.
		Assert.Equal( 0, account.AltarRival );
		AltarCharacterSelectUI.Instance.Close();
	}
}
