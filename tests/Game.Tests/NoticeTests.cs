using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's notices and toasts (HUD_LobbyUI_Left, the text and image notices, the guide alarm,
/// the level-up, achievement and wealth toasts), the team level-up and the star guide.
/// </summary>
public class NoticeTests
{
	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	[Fact]
	public void TheLobby_ShowsItsNotices_WithTheAlarm_UntilTheyAreRead()
	{
		string title = GameSession.NewId( "Sale" );
		Server.State.AddTextNotice( title, "Half price today.", DateTime.Now.AddDays( -1 ), DateTime.Now.AddDays( 1 ) );
		Server.State.AddTextNotice( "Old", "Gone.", DateTime.Now.AddDays( -9 ), DateTime.Now.AddDays( -1 ) );
		GameSession.InVillage( 1 );
		GameSession.StepUntil( () => GameSession.IsShown( "HUD_LobbyUI_Left/Btn_Notice/NoticeAlarm" ) );

		// The guide calls for the button (the operator row of HUD_LobbyUI_Left's Btn_Notice) until it is pressed.
		InduceAlarmUI alarm = GameHost.Find( "HUD_LobbyUI_Left/Btn_Notice" ).GetComponent<InduceAlarmUI>();
		Assert.True( alarm != null && alarm.enabled );

		GameSession.Click( "HUD_LobbyUI_Left/Btn_Notice" );
		GameSession.StepUntil( () => GameSession.IsShown( "TextNoticeUI/BasePanel/Button_OK" ) );
		Assert.False( alarm.enabled );
		// A row for each notice posted but the old one, whose end is past.
		string old = Server.State.TextNotices.Single( n => n.strTitle == "Old" ).strNumber;
		string[] rows = Server.State.TextNotices.Select( n => n.strNumber ).Where( n => n != old ).OrderBy( n => n ).ToArray();
		Transform grid = GameHost.Find( "TextNoticeUI/BasePanel/DraggablePanel/UIGrid" ).transform;
		Assert.Equal( rows, Enumerable.Range( 0, grid.childCount ).Select( i => grid.GetChild( i ).name ).OrderBy( n => n ).ToArray() );

		string number = Server.State.TextNotices.Single( n => n.strTitle == title ).strNumber;
		GameSession.Click( "UIGrid/" + number );
		Assert.Equal( title, GameSession.LabelText( "TextNoticeUI/BasePanel/Title" ) );
		Assert.Equal( "Half price today.", GameSession.LabelText( "TextNoticeUI/BasePanel/Message" ) );
		Assert.True( GameSession.IsShown( "UIGrid/" + number + "/SelectBack02" ) );

		GameSession.Click( "TextNoticeUI/BasePanel/Button_OK" );
		GameSession.StepUntil( () => !GameSession.IsShown( "TextNoticeUI/BasePanel" ) );
		Assert.False( GameSession.IsShown( "HUD_LobbyUI_Left/Btn_Notice/NoticeAlarm" ) );

		// The image notice comes from the web server too (a blank picture), and goes again.
		GameSession.Click( "HUD_LobbyUI_Left/Btn_ImageNotice" );
		GameSession.StepUntil( () => GameSession.IsShown( "NoticeUI/WebTexture" ) && GameHost.Find( "NoticeUI/WebTexture" ).GetComponent<UITexture>().mainTexture != null );
		GameSession.Click( "HUD_LobbyUI_Left/Btn_ImageNotice" );
		Assert.False( GameSession.IsShown( "NoticeUI/WebTexture" ) );
	}

	// The achievements done by the account, their rewards not yet taken.
	static void Done( GameServer.Account account, params int[] achievements )
	{
		lock( Server.State.SyncRoot )
		{
			// The day's set is made, and each achievement's count is at its target.
			account.DayAchievementExpire = GameServer.ServerState.NextDayStart( GameServer.ServerState.Now );
			foreach( int id in achievements )
				account.Achievements.Add( new DnAchievementNet { m_nTableID = id, m_nCount = (short)Singleton<DnTableMng>.Instance.GetItem<THachievement>( id, false )._TargetCount } );
		}
	}

	[Fact]
	public void TeamExperienceFromAReply_RaisesTheTeamLevel_AndThePopUpShowsWhatItUnlocks()
	{
		GameServer.Account account = GameSession.InVillage( 1 );
		Done( account, 20101 );

		// 300 team experience reaches level 3 (teamlevel: 100, 300), which opens PvP and a third party slot.
		Task<AchievementTask>.Instance.RequestResultAchievementOne( DnAchievement.ePERIOD.INFINITY, 20101 );
		GameSession.StepUntil( () => GameSession.IsShown( "TeamLvUpPopUI/Panel/Button_OK" ) );
		GameSession.Step( 10 );
		Assert.Equal( "Lv.3", GameSession.LabelText( "TeamLvUpPopUI/Panel/TeamLevel" ) );
		string[] rows = GameSession.Host.Show().Where( l => l.Contains( "TeamLvUpPopUI/Panel/Grid/" ) ).ToArray();
		Assert.Contains( rows, l => l.EndsWith( "Group_LvUP/AfterLv = Lv.3" ) );
		Assert.Contains( rows, l => l.EndsWith( "Group_Key/Title = 6 keys" ) );
		Assert.Contains( rows, l => l.EndsWith( "Group_PVP/Title = The arena is open." ) );
		Assert.Contains( rows, l => l.EndsWith( "Group_PartySlot/AfterSlot = Lv.3" ) );
		Assert.DoesNotContain( rows, l => l.Contains( "Group_DragonAltar" ) );

		Assert.Equal( "3", GameSession.LabelText( "HUD_LobbyUI_Left/Btn_TeamLevel/TeamLevelLabel" ) );
		Assert.Equal( 3, Task<PlayerTask>.Instance.TeamLevel );
		Assert.True( Task<PlayerTask>.Instance.IsOpenPVP );
		Assert.Equal( 3, account.TeamLevel );
		Assert.Equal( 300, account.TeamExp );
		Assert.Equal( 16, Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.KEY ) );
		Assert.Equal( 16, account.TimeCounts.Single( c => c.m_nType == (byte)eTIME_COUNT.KEY ).m_nCurrentCount );

		GameSession.Click( "TeamLvUpPopUI/Panel/Button_OK" );
		GameSession.Click( "AchievementClear_UI/Button_Close" );
		GameSession.StepUntil( () => !GameSession.IsShown( "TeamLvUpPopUI/Panel" ) );

		// The lobby's team level opens the team's information.
		GameSession.Click( "HUD_LobbyUI_Left/Btn_TeamLevel" );
		GameSession.StepUntil( () => GameSession.IsShown( "TeamLvInfoPopUI/Button_Close" ) );
		Assert.Equal( "Lv.3", GameSession.LabelText( "TeamLvInfoPopUI/TeamLevel" ) );
		Assert.Equal( "300 / 600", GameSession.LabelText( "TeamLvInfoPopUI/TeamExp" ) );
		GameSession.Click( "TeamLvInfoPopUI/Button_Close" );
		GameSession.StepUntil( () => !GameSession.IsShown( "TeamLvInfoPopUI/Button_Close" ) );
	}

	[Fact]
	public void ACharacterReachingANewLevel_ShowsTheLevelUpNotice()
	{
		GameSession.InVillage( 1 );
		// The dungeon's result screen adds the run's experience so (playerlevel: level 2 at 100).
		( DnActor.s_LocalActor.State as DnPlayerState ).UpdateExp( 150, true );
		Assert.True( GameSession.IsShown( "Level UP/Level" ) );
		Assert.Equal( "2", GameSession.LabelText( "Level UP/Level" ) );

		GameSession.Click( "Level UP" );
		Assert.False( GameSession.IsShown( "Level UP/Level" ) );

		// The Warrior's last level is 10: the rows after it are the next class's.
		( DnActor.s_LocalActor.State as DnPlayerState ).UpdateExp( 5000, true );
		Assert.Equal( 660, DnActor.s_LocalActor.State.MaxHP );
		GameSession.Click( "Level UP" );
	}

	// A reply of the mail's main command, handed to PostTask as the network hands it on.
	static void PostReply( DnProtocol.eSubCommand_System sub, object reply )
	{
		byte[] packet = GameServer.CommandTable.MakePacket( (byte)DnProtocol.eMainCommand.System, (byte)sub, reply );
		PacketHelper helper = new PacketHelper();
		helper.ReSet( packet, 0, new PacketHeader( packet, 0 ) );
		Task<PostTask>.Instance.NetMsgOperator.InvokeBoth( helper );
	}

	[Fact]
	public void WealthTakenFromPosts_IsToldOneAfterAnother()
	{
		GameSession.InVillage( 1 );
		// Two posts of the box (as POST_READ brings them), and what taking each brings (POST_GET_ITEM).
		DnPost gold = new DnPost { m_nPostID = 901, m_nIncludeType = (byte)DnPost.eINCLUDE_TYPE.GOLD, m_nGold = 2000 };
		DnPost star = new DnPost { m_nPostID = 902, m_nIncludeType = (byte)DnPost.eINCLUDE_TYPE.STAR, m_nStar = 5 };
		Task<PostTask>.Instance.dicPost[901] = gold;
		Task<PostTask>.Instance.dicPost[902] = star;
		PostReply( DnProtocol.eSubCommand_System.POST_GET_ITEM, new DnResSystemPostGetItem { m_nResult = (int)DnProtocol.eResult.SUCCESS, m_nPostID = 901, m_nResultGold = 12000 } );
		PostReply( DnProtocol.eSubCommand_System.POST_GET_ITEM, new DnResSystemPostGetItem { m_nResult = (int)DnProtocol.eResult.SUCCESS, m_nPostID = 902, m_nResultStar = 5 } );
		GameSession.Step( 2 );

		Assert.Equal( "2,000", GameSession.LabelText( "WealthGetMessageBoxUI/Value" ) );
		GameSession.Click( "WealthGetMessageBoxUI/Button_OK" );
		Assert.Equal( "5", GameSession.LabelText( "WealthGetMessageBoxUI/Value" ) );
		GameSession.Click( "WealthGetMessageBoxUI/Button_OK" );
		Assert.False( GameSession.IsShown( "WealthGetMessageBoxUI/Value" ) );
	}

	// An account with a warrior, set up on the server before it logs in, standing in the village.
	static GameServer.Account InVillageWith( Action<GameServer.Account> setUp )
	{
		string id = GameSession.NewId( "note" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Nt" ) );
		Server.State.CreateCharacter( account, 1 );
		setUp( account );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" ) );
		GameSession.Step( 10 );
		return account;
	}

	[Fact]
	public void TheStarGuide_ListsTheStepsOfTheStars_AndAReachedStepLeadsWhereItsTypeSays()
	{
		// Three stars of stage 1001: the steps of 2 stars are reached, the one of 9 is not.
		InVillageWith( a => a.DungeonClears.Add( new DungeonClearInfo { m_nDungeonTableID = 1001, m_nClearRank = 3 } ) );

		GameSession.Click( "HUD_GoldCash/Button_StageStar" );
		GameSession.StepUntil( () => GameSession.IsShown( "StarGuideUI/TitleLabel" ) );
		// Every growup row with stars is a step (other areas' rows among them).
		THgrowup[] steps = Singleton<DnTableMng>.Instance.GetTable( "growup" ).GetItemList().Cast<THgrowup>().Where( r => r._StageStar > 0 ).ToArray();
		Assert.Equal( string.Format( "Star steps reached {0}/{1}", steps.Count( r => r._StageStar <= 3 ), steps.Length ), GameSession.LabelText( "StarGuideUI/TitleLabel" ) );
		string[] titles = GameSession.Host.Show().Where( l => l.Contains( "StarGuideUI/DraggablePanel/Grid/" ) && l.Contains( "/TitleLabel = " ) ).ToArray();
		Assert.Equal( steps.Length, titles.Length );
		Assert.DoesNotContain( titles, l => l.Contains( "20201" ) );
		Assert.Contains( titles, l => l.EndsWith( "More keys 2" ) );
		Assert.Contains( titles, l => l.EndsWith( "Party places 2" ) );

		// The keys' step has no button; the rune slot's (the last, of 9 stars) is not reached and takes no press.
		Assert.False( GameSession.IsShown( "Btn_ShortCut_2" ) );
		Assert.False( GameHost.Find( "Btn_ShortCut_" + steps.Length ).GetComponent<BoxCollider>().enabled );

		// The altar's step (type AltarOfDragonOpen) closes the guide and opens the altar.
		GameSession.Click( "Btn_ShortCut_1" );
		Assert.False( GameSession.IsShown( "StarGuideUI/TitleLabel" ) );
		Assert.True( GameSession.IsShown( "EnterAltarOfDragonUI/Button_Start" ) );
		GameSession.Click( "EnterAltarOfDragonUI/Button_Close" );
	}

	[Fact]
	public void TheTeamLevel_RisesAtEachLevelsExperience_AndALevelUnlocksOnlyWhatItsRowsName()
	{
		GameHost host = GameSession.Host;
		// teamlevel: 100, 300, 600, 1000, 1500 reach the next level; the last row is the top.
		int[,] cases = { { 0, 1 }, { 99, 1 }, { 100, 2 }, { 599, 3 }, { 1000, 5 }, { 99999, 5 } };
		for( int i = 0; i < cases.GetLength( 0 ); ++i )
			Assert.Equal( cases[i, 1], DnTeamLevelSystem.GetTeamLevel( cases[i, 0] ) );
		Assert.True( DnTeamLevelSystem.IsTeamLevelUp( 250, 300 ) );
		Assert.False( DnTeamLevelSystem.IsTeamLevelUp( 100, 299 ) );

		// teamunlock: party size 2 from level 1, 3 from level 3.
		Assert.Equal( 3, DnTeamLevelSystem.GetValue( 3, DnTeamLevelSystem.E_TYPE.E_PARTY_CNT ) );
		Assert.Equal( 0, DnTeamLevelSystem.GetValue( 2, DnTeamLevelSystem.E_TYPE.E_PARTY_CNT ) );
		Assert.Equal( 2, DnTeamLevelSystem.GetlowboundValue( 2, DnTeamLevelSystem.E_TYPE.E_PARTY_CNT ) );
		Assert.False( DnTeamLevelSystem.CanEnterPVPAndAlterDungeon( 2, DnTeamLevelSystem.E_TYPE.E_PVP_TAG_MATCH_OPEN ) );
		Assert.True( DnTeamLevelSystem.CanEnterPVPAndAlterDungeon( 3, DnTeamLevelSystem.E_TYPE.E_PVP_TAG_MATCH_OPEN ) );
	}
}
