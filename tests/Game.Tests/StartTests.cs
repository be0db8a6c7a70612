using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The start (DnTitleFrame → DnMainFrame.Initialize → login scene), the back key and quit box, and
/// the nickname and chat word filter (the settings are GmSettingsTests', from the lobby menu).
/// </summary>
public class StartTests
{
	static readonly string[] s_Tasks =
	{
		"ItemTask", "DungeonTask", "VillageTask", "PlayerTask", "PartyTask", "PostTask", "TriggerTask", "CutsceneTask",
		"TutorialTask", "MissionTask", "LoadingTask", "ChatTask", "RankingTask", "SearchTask", "AiBattleTask", "SocialTask",
		"ExchangeTask", "GachaTask", "LoginTask", "AchievementTask", "CollectionTask", "SkillTreeTask", "OperatorTask",
		"SocketTask", "TimeCountTask", "RuneTask", "AltarOfDragonTask", "ItemStoreTask", "VipSystemTask", "CraftItemTask",
		"EventTask", "PvPTask", "SkillTask", "DragonRoadTask", "CashTask",
	};

	[Fact]
	public void Boot_SetsUpEachManagerAndTaskOnce_AndLoadsTheLoginScene()
	{
		GameHost host = GameSession.Host;
		string[] log = GameSession.Log;

		foreach( string task in s_Tasks )
			Assert.True( 1 == log.Count( l => l == "AddTask : " + task ), task + " added " + log.Count( l => l == "AddTask : " + task ) + " times" );
		Assert.Equal( 1, log.Count( l => l == "Warning: Initialzie UI Manager" ) );
		Assert.DoesNotContain( log, l => l.Contains( "already DnMainFrame InitializeFrame called" ) );
		Assert.NotNull( DnMainFrame.Instance );
		Assert.NotNull( Task<PlayerTask>.Instance );
		Assert.Contains( "Loading scene LoginScene", log );
		Assert.True( GameSession.LoginFrameAtBoot );
	}

	[Fact]
	public void BackKey_OpensTheQuitBox_WhichStopsTime_AndCancelGoesOn()
	{
		GameSession.ToLoginScreen();

		GameSession.Host.Key( "Escape" );
		GameSession.Step( 10 );

		Assert.True( GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.Equal( "Quit", GameSession.LabelText( "MessageBoxUI/Panel/Title" ) );
		Assert.Equal( 0f, Time.timeScale );

		GameSession.Click( "MessageBoxUI/Panel/Button_Cancel" );
		GameSession.Step( 15 );

		Assert.False( GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.Equal( 1f, Time.timeScale );
		Assert.False( EngineLoop.HasQuit );
	}

	[Fact]
	public void QuitBox_OK_EndsTheProgram()
	{
		HostProcess run = HostProcess.Run( GameSession.Server.HttpPort, "wait 20", "key Escape", "wait 10", "click MessageBoxUI/Panel/Button_OK", "wait 300", "show" );

		// The box was there to click, and the program ended before the next command.
		Assert.Contains( "> click MessageBoxUI/Panel/Button_OK", run.Output );
		Assert.DoesNotContain( "host: nothing to click", run.Output );
		Assert.Contains( "Finalize UI Manager", run.Output );
		Assert.DoesNotContain( "> show", run.Output );
		Assert.Equal( 0, run.ExitCode );
	}

	[Fact]
	public void WordFilter_RefusesAndMasksTheListedWords()
	{
		DnMainFrame frame = GameSession.Host != null ? DnMainFrame.Instance : null;

		// Nicknames: a listed word (any language column), too short, a space are refused.
		Assert.True( frame.CheckRestrictNick( "xadminx" ) );
		Assert.True( frame.CheckRestrictNick( "운영자님" ) );
		Assert.False( frame.CheckRestrictNick( "Hero77" ) );
		Assert.True( frame.CheckRestrictNick( "" ) );
		Assert.True( frame.CheckRestrictNick( "a" ) );
		Assert.True( frame.CheckRestrictNick( "ab cd" ) );

		// Chat: a listed word is found and masked with one star a letter, five at most.
		Assert.True( frame.CheckRestrictChat( "what the shit" ) );
		Assert.False( frame.CheckRestrictChat( "good game" ) );
		string chat = "shit and admin";
		frame.ReplaceBadWord( ref chat );
		Assert.Equal( "**** and *****", chat );
	}
}
