/*
 * Drives the village HUD through GameSession clicks and frame steps, and asserts which screens
 * each button opens and closes. Most tests start in the village through InVillage(1). The post
 * test instead builds its account on the server and logs in itself, so that a mail is already
 * waiting. OpenAndCloseTheWorkshop is shared by the lobby menu and quick menu tests, and the UI
 * and CharInfoShown helpers are read after clicks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The village HUD: the lobby fold-out menu, the side menu and the quick menu, each
/// opening its screen and closing back to the village (the currency bar's buttons are JoinTests';
/// the character gauge following a switch is CharacterTests').
/// </summary>
public class HudTests
{
	static UIManager UI
	{
		get { return MonoSingleton<UIManager>.instance; }
	}

	/// <summary>
	/// The character screen counts as shown while its nickname label is visible.
	/// </summary>
	static bool CharInfoShown
	{
		get { return GameSession.IsShown( "CharacterInfoUI/NickNameLabel" ); }
	}

	// Opens the workshop with the click given and closes it again with its close button.
	static void OpenAndCloseTheWorkshop( string path )
	{
		GameSession.Click( path );
		// Ten frames let the workshop become the current screen before it is checked, and closing
		// gets the same ten frames before the screen must be inactive.
		GameSession.Step( 10 );
		Assert.True( UI.IsCurUI( UIList.Craft_MainUI ) );
		GameSession.Click( "Craft_MainUI/Button_Close" );
		GameSession.Step( 10 );
		Assert.False( UI.IsActiveUI( UIList.Craft_MainUI ) );
	}

	[Fact]
	public void TheLobbyMenu_FoldsOutAndIn_AndOpensTheWorkshopAndTheCharacterScreen()
	{
		GameSession.InVillage( 1 );

		GameSession.Click( "HUD_LobbyMenuUI/OpenBtn" );
		Assert.True( HUD_LobbyMenuUI.Instance.IsOpen );
		// Tapping the blind behind the buttons folds the menu in without opening anything.
		GameSession.Click( "HUD_LobbyMenuUI/Btns/BackBlind" );
		Assert.False( HUD_LobbyMenuUI.Instance.IsOpen );

		// The menu is folded out again because the workshop button sits inside it.
		GameSession.Click( "HUD_LobbyMenuUI/OpenBtn" );
		OpenAndCloseTheWorkshop( "HUD_LobbyMenuUI/Btns/BtnObjs/Button_Workshop" );

		// A lobby screen opening folds the menu in.
		GameSession.Click( "HUD_LobbyMenuUI/Btns/BtnObjs/Button_Char" );
		Assert.True( CharInfoShown );
		Assert.False( HUD_LobbyMenuUI.Instance.IsOpen );
		GameSession.Click( "CharacterInfoUI/Button_Close" );
		Assert.False( CharInfoShown );
	}

	[Fact]
	public void TheSideMenu_OpensTheCharacterWindowOnEachPage_AndTheCharacterScreen()
	{
		GameServer.Account account = GameSession.InVillage( 1 );

		GameSession.Click( "HUD_MainMenuUI/Button_Inventory" );
		// The label reads the server account's bag count, a slash, then the client inventory's
		// maximum.
		Assert.Equal( account.Inventory.Count + "/" + Task<PlayerTask>.Instance.Inventory.MaxInventoryCount, GameSession.LabelText( "CharacterUI/InventoryPage/InvenCountLabel" ) );
		GameSession.Click( "HUD_MainMenuUI/Button_SkillInfo" );
		// Switching pages shows only the chosen page: the skill page hides the inventory page, and
		// the info page hides the skill page.
		Assert.True( GameSession.IsShown( "CharacterUI/SkillPage" ) );
		Assert.False( GameSession.IsShown( "CharacterUI/InventoryPage" ) );
		GameSession.Click( "HUD_MainMenuUI/Button_CharacterInfo" );
		Assert.Equal( "Lv.1", GameSession.LabelText( "CharacterUI/CharacterInfoPage/LevelLabel" ) );
		Assert.False( GameSession.IsShown( "CharacterUI/SkillPage" ) );
		GameSession.Click( "CharacterUI/Button_Close" );
		Assert.False( GameSession.IsShown( "CharacterUI" ) );

		GameSession.Click( "HUD_MainMenuUI/Button_Character" );
		Assert.True( CharInfoShown );
		GameSession.Click( "CharacterInfoUI/Button_Close" );
		Assert.False( CharInfoShown );
	}

	[Fact]
	public void UncheckingShowAll_ClosesTheCharacterWindow()
	{
		GameSession.InVillage( 1 );
		GameSession.Click( "HUD_MainMenuUI/Button_Inventory" );

		// The first click on Show All hides the alarm root and leaves the open window alone; the
		// second click brings the alarm root back and closes the window.
		GameSession.Click( "HUD_MainMenuUI/Button_ShowAll" );
		Assert.False( GameSession.IsShown( "HUD_MainMenuUI/AlarmRoot" ) );
		Assert.True( GameSession.IsShown( "CharacterUI" ) );

		GameSession.Click( "HUD_MainMenuUI/Button_ShowAll" );
		Assert.True( GameSession.IsShown( "HUD_MainMenuUI/AlarmRoot" ) );
		Assert.False( GameSession.IsShown( "CharacterUI" ) );
	}

	[Fact]
	public void TheQuickMenu_FoldsOutFromTheLobby_AndItsButtonsOpenTheirScreens()
	{
		GameSession.InVillage( 1 );
		// The quick menu starts folded, with its buttons hidden.
		Assert.False( GameSession.IsShown( "HUD_Quick_Menu/Buttons" ) );

		GameSession.Click( "LobbyCharInfo/Button_LobbyMenu" );
		Assert.True( HUD_Quick_Menu.Instance.IsOpen );
		OpenAndCloseTheWorkshop( "HUD_Quick_Menu/Buttons/WorkShop" );
		// Opening the workshop folded the quick menu again, so each later button is reached by
		// tapping QuickButton first.
		Assert.False( GameSession.IsShown( "HUD_Quick_Menu/Buttons" ) );

		GameSession.Click( "HUD_Quick_Menu/QuickButton" );
		GameSession.Click( "HUD_Quick_Menu/Buttons/Hero" );
		Assert.True( CharInfoShown );
		GameSession.Click( "CharacterInfoUI/Button_Close" );
		Assert.False( CharInfoShown );

		GameSession.Click( "HUD_Quick_Menu/QuickButton" );
		GameSession.Click( "HUD_Quick_Menu/Buttons/DailyMission" );
		// The mission list and monster collection appear after a delay, so the test steps until
		// their close buttons show, and again until the screens are gone.
		GameSession.StepUntil( () => GameSession.IsShown( "MissionListUI/Button_Close" ) );
		GameSession.Click( "MissionListUI/Button_Close" );
		GameSession.StepUntil( () => !GameSession.IsShown( "MissionListUI" ) );

		GameSession.Click( "HUD_Quick_Menu/QuickButton" );
		GameSession.Click( "HUD_Quick_Menu/Buttons/MonsterCollection" );
		GameSession.StepUntil( () => GameSession.IsShown( "MonsterCollectionUI/Button_Close" ) );
		GameSession.Click( "MonsterCollectionUI/Button_Close" );
		GameSession.StepUntil( () => !GameSession.IsShown( "MonsterCollectionUI" ) );
	}

	[Fact]
	public void TheQuickMenuFoldingForAScreen_ClosesTheOtherLobbyScreens_ButNotThatOne()
	{
		GameSession.InVillage( 1 );
		GameSession.Click( "HUD_MainMenuUI/Button_Character" );
		GameSession.Click( "LobbyCharInfo/Button_LobbyMenu" );

		// Passing a screen folds the menu but keeps that screen open.
		HUD_Quick_Menu.Instance.Close_OpenBtn( CharInfoUI.Instance );
		Assert.False( HUD_Quick_Menu.Instance.IsOpen );
		Assert.True( CharInfoShown );

		// With null nothing is kept, and the character screen closes within two frames.
		HUD_Quick_Menu.Instance.Close_OpenBtn( null );
		GameSession.Step( 2 );
		Assert.False( CharInfoShown );
	}

	[Fact]
	public void TheLobbyBottom_MarksTheUnreadPostsThatWaitAtLogin()
	{
		string id = GameSession.NewId( "hud" );
		GameServer.Account account = GameSession.Server.State.CreateAccount( id, id, GameSession.NewId( "Hd" ) );
		GameSession.Server.State.CreateCharacter( account, 1 );
		// The mail is put on the server account before logging in, so it is already there at login
		// instead of arriving later.
		account.Mails.Add( new GameServer.PostMail { Category = 1, SendTime = 1000 } );

		GameSession.LogIn( id, id );
		// Login counts as done once the village scene is loaded and the first character touch area
		// shows; ten more frames let the bottom bar place its marks.
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" ) );
		GameSession.Step( 10 );
		Assert.True( GameSession.IsShown( "HUD_LobbyUI_Bottom/PostNewMark" ) );
		// Only a mail was added, so the friend mark stays hidden.
		Assert.False( GameSession.IsShown( "HUD_LobbyUI_Bottom/FriendNewMark" ) );
	}
}
