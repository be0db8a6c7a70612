/*
 * Drives the game client end to end against the in-process GameServer.Server: each test uses a
 * fresh account, clicks UI paths through GameSession, and steps frames until an awaited scene or
 * state arrives. Only then does it check that the server's records, the client's PlayerTask and
 * the local actor agree. One test logs a new account through character creation; the others start
 * in the village with two characters, through GameSession.InVillage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Characters: making one, entering the village with it, switching and deleting them in the lobby.
/// </summary>
public class CharacterTests
{
	/// <summary>
	/// The shared server from GameSession; tests seed and read account records through its State.
	/// </summary>
	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	[Fact]
	public void NewAccount_MakesACharacterOfTheClassPicked_AndEntersTheVillageWithIt()
	{
		string id = GameSession.NewId( "make" );
		Server.State.CreateAccount( id, id, GameSession.NewId( "Mk" ) );
		GameSession.LogIn( id, id );
		// A new account is asked to play the tutorial first; a cancel skips it.
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel/Button_Cancel" ) );
		GameSession.DismissBoxes();
		// Waits for the scene and the class button both, so the clicks below land on a creation
		// screen that is already shown.
		GameSession.StepUntil( () => Application.loadedLevelName == "CharCreateScene" && GameSession.IsShown( "CharacterCreateUI/Classes/Class2" ) );

		GameSession.Click( "CharacterCreateUI/Classes/Class2" );
		Assert.Equal( "Cleric", GameSession.LabelText( "CharacterCreateUI/ClassName" ) );
		GameSession.Click( "CharacterCreateUI/Button_Create" );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && DnActor.s_LocalActor != null );

		GameServer.Character made = Server.State.FindAccount( id ).Characters.Single();
		// Picking Class2, shown as Cleric, must store class ID 3 on the server, and the client's
		// current character and local actor must be that new character.
		Assert.Equal( 3, made.ClassID );
		Assert.Equal( made.CharacterUnique, Task<PlayerTask>.Instance.CurrentCharacterUnique );
		Assert.Equal( made.CharacterUnique, DnActor.s_LocalActor.UniqueID );
	}

	[Fact]
	public void TheLobby_SwitchesTheCurrentCharacter_AndShowsIt()
	{
		// These tests need two characters on the account: list index 1 is read here, and one is
		// left after the delete below.
		GameServer.Account account = GameSession.InVillage( 1, 2 );
		long second = Task<PlayerTask>.Instance.listCharacters[1].CharacterUnique;

		GameSession.Click( "LobbyCharInfo/CharTouch1" );
		// Waits on the client's current character first; the five extra frames give the actor and
		// the HUD labels time to follow before they are checked.
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.CurrentCharacterUnique == second );
		GameSession.Step( 5 );

		Assert.Equal( second, DnActor.s_LocalActor.UniqueID );
		Assert.Equal( second, account.CurrentCharacter.CharacterUnique );
		// Both labels show "2" for the character at list index 1.
		Assert.Equal( "2", GameSession.LabelText( "LobbyCharInfo/_InfoBar/CountLabel" ) );
		Assert.Equal( "2", GameSession.LabelText( "HUD_CharInfoUI/CharNum/CharNumLabel" ) );
	}

	[Fact]
	public void TheLobby_DeletesACharacterOnBothSides_AfterAsking()
	{
		GameServer.Account account = GameSession.InVillage( 1, 2 );
		long current = Task<PlayerTask>.Instance.CurrentCharacterUnique;
		// Touch buttons count from 0 (CharTouch1 picked list index 1 above), so one less than
		// GetCharIndex names the current character's button.
		int index = Task<PlayerTask>.Instance.GetCharIndex( current ) - 1;

		GameSession.Click( "LobbyCharInfo/CharTouch" + index );
		GameSession.StepUntil( () => GameSession.IsShown( "LobbyCharInfo/DeleteBtn" ) );
		GameSession.Click( "LobbyCharInfo/DeleteBtn" );
		// The delete button only opens a confirmation box; the delete goes ahead on OK.
		Assert.True( GameSession.IsShown( "MessageBoxUI/Panel" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.CreateCharacterCount == 1 );

		Assert.Single( account.Characters );
		Assert.DoesNotContain( account.Characters, c => c.CharacterUnique == current );
		// The deleted character's actor must also be gone from the client's actor list.
		Assert.Null( CSmartList<DnActor>.FindFromUniqueID( current ) );
		// The remaining character becomes the local actor once it has been spawned, so the test
		// waits for it.
		GameSession.StepUntil( () => DnActor.s_LocalActor != null );
		Assert.Equal( account.Characters[0].CharacterUnique, DnActor.s_LocalActor.UniqueID );
	}
}
