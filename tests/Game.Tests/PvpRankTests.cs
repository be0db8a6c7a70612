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
}
