using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The GM's command line (PmNetworkGO) with the list of commands that comes at login, the settings
/// screen from the lobby menu with a switch kept across a restart, and its logout to the login
/// screen.
/// </summary>
public class GmSettingsTests
{
	const string GOLD = "HUD_GoldCash/Button_Gold/Label_Gold";

	// An account of that GO level with a character, logged in and standing in the village, once the
	// list of GM commands has come.
	static GameServer.Account InVillageAs( byte goLevel )
	{
		string id = GameSession.NewId( "gm" );
		GameServer.Account account = GameSession.Server.State.CreateAccount( id, id, GameSession.NewId( "Gm" ) );
		account.GOLevel = goLevel;
		GameSession.Server.State.CreateCharacter( account, 1 );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" )
			&& Singleton<GOCommandManager>.Instance.GetGOCommand( "MONEY" ) != null );
		GameSession.Step( 10 );
		return account;
	}

	[Fact]
	public void GmMoney_SetsTheGold_AndTheGoldLabelFollows_ABadValueChangesNothing()
	{
		GameServer.Account account = InVillageAs( (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER );

		GameSession.Type( "PmNetworkGO", "MONEY 123456" );
		GameSession.StepUntil( () => GameSession.LabelText( GOLD ) == "123,456" );
		Assert.Equal( 123456, account.Gold );
		Assert.Equal( "[MONEY] Result : Success", PmNetworkGO.GOCommandResult.Texts.Last() );

		GameSession.Type( "PmNetworkGO", "MONEY lots" );
		GameSession.StepUntil( () => PmNetworkGO.GOCommandResult.Texts.Last() == "[MONEY] Result : -400" );
		Assert.Equal( 123456, account.Gold );
		Assert.Equal( 123456, Task<PlayerTask>.Instance.Inventory.Gold );
	}

	[Fact]
	public void GmCommand_BelowItsGOLevel_IsNotSent()
	{
		GameServer.Account account = InVillageAs( 0 );
		int mark = GameSession.LogMark;

		GameSession.Type( "PmNetworkGO", "MONEY 999" );
		GameSession.Step( 30 );

		string[] log = GameSession.LogSince( mark );
		Assert.Contains( "[MONEY] GO level 0 may not use it", log );
		Assert.DoesNotContain( log, l => l.Contains( "Packet : GO_Command" ) );
		Assert.Equal( 10000, account.Gold );
		Assert.Equal( "10,000", GameSession.LabelText( GOLD ) );
	}

	[Fact]
	public void Settings_FromTheLobbyMenu_KeepTheirSwitchAcrossARestart()
	{
		GameSession.InVillage( 1 );
		GameSession.Click( "HUD_LobbyMenuUI/Button_Setting" );
		Assert.True( Singleton<GameSetting>.Instance.isGetPush );

		GameSession.Click( "SettingUI/Push" );
		Assert.False( Singleton<NotificationMng>.Instance.IsPush );
		GameSession.Click( "SettingUI/Button_Close" );
		Assert.False( GameSession.IsShown( "SettingUI/Push" ) );

		// A restart: the saved file is read again, into the constructor's values.
		typeof(PlayerPrefs).GetMethod( "Reset", BindingFlags.Static | BindingFlags.NonPublic ).Invoke( null, null );
		Singleton<GameSetting>.Instance.isGetPush = true;
		Singleton<GameSetting>.Instance.LoadSetting();
		Assert.False( Singleton<GameSetting>.Instance.isGetPush );

		GameSession.Click( "HUD_LobbyMenuUI/Button_Setting" );
		Assert.False( GameHost.Find( "SettingUI/Push" ).GetComponent<UICheckbox>().isChecked );
		GameSession.Click( "SettingUI/Push" );
		GameSession.Click( "SettingUI/Button_Close" );
		Assert.True( Singleton<GameSetting>.Instance.isGetPush );
	}

	[Fact]
	public void Logout_FromTheSettings_EndsTheSession_AndShowsTheLoginScreenAlone()
	{
		GameServer.Account account = GameSession.InVillage( 1 );
		GameSession.Click( "HUD_LobbyMenuUI/Button_Setting" );
		GameSession.Click( "SettingUI/Button_Logout" );

		GameSession.StepUntil( () => Application.loadedLevelName == "LoginScene" && GameSession.IsShown( "New_LoginUI/Login/ID" ) );
		Assert.False( GameSession.IsShown( "HUD_GoldCash" ) );
		Assert.False( GameSession.IsShown( "SettingUI" ) );
		GameSession.StepUntil( () => GameSession.Server.State.FindSessionOf( account ) == null );
	}
}
