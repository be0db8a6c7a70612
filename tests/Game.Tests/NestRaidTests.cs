using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The runs of a nest and a raid after their party: the dungeon built from the nest's or raid's
/// rows (the red dragon in its last room, two goblins before it), cleared by the automatic battle,
/// its result with the entries of the day left, and on to the sky island (a nest) or back to the
/// village (a raid).
/// </summary>
public class NestRaidTests
{
	const int NEST = 70101, RAID = 70201;

	static GameServer.ServerState State
	{
		get { return GameSession.Server.State; }
	}

	// An account with a Warrior that cleared the stage which opens the nest or raid, in the village.
	static GameServer.Account Enter( int cleared, Action<GameServer.Account> setup = null )
	{
		string id = GameSession.NewId( "nst" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "Ns" ) );
		State.CreateCharacter( account, 1 );
		DungeonClearInfo info = new DungeonClearInfo();
		info.m_nDungeonTableID = cleared;
		info.m_nClearRank = 1;
		account.DungeonClears.Add( info );
		if( setup != null )
			setup( account );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_MakeRoom" ) );
		GameSession.Step( 10 );
		return account;
	}

	static TimeCount Count( GameServer.Account account, eTIME_COUNT type )
	{
		return account.TimeCounts.First( c => c.m_nType == (byte)type );
	}

	// The raid's stage information and its party, whose entry is sent.
	static void RaidParty()
	{
		GameSession.Click( "HUD_DungeonMenuUI/Button_Raid" );
		GameSession.Click( "EnterRaidSelectUI/ListPanel/Grid/Node0" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonStageInfoUI/Btn_Next" ) );
		GameSession.Step( 5 );
		// The older stage information: the raid's monsters and drops, and no sweep.
		Assert.Equal( "Dragon's Lair", GameSession.LabelText( "EnterDungeonStageInfoUI/StageTitleLabel" ) );
		Assert.Equal( RAID, Task<DungeonTask>.Instance.DungeonTableID );
		Assert.Equal( "Cost : 3 keys", GameSession.LabelText( "EnterDungeonStageInfoUI/DungeonDescription/4_Description" ) );
		Assert.Equal( "Mon_Dragon", GameHost.Find( "MonsterGrid/StageMonsterDragItem(Clone)/MonsterIcon" ).GetComponent<UISprite>().spriteName );
		Assert.Single( GameHost.Find( "StageDropItemDragPanel/Grid" ).GetComponentsInChildren<ItemUI>( true ) );
		Assert.False( GameSession.IsShown( "EnterDungeonStageInfoUI/SimulationButton" ) );
		GameSession.Click( "EnterDungeonStageInfoUI/Btn_Next" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonPartyUI/Button_Enter" ) );
		GameSession.Step( 10 );
		GameSession.Click( "EnterDungeonPartyUI/Button_Enter" );
	}

	// In the run once it is built: the automatic battle clears it, and its result is shown.
	static void ClearByAutoBattle( GameServer.Account account )
	{
		GameSession.StepUntil( () => Application.loadedLevelName == "DungeonScene" && Singleton<DnRandomDungeon>.Instance.bFSMFinished );
		Assert.Equal( 3, Singleton<DnRandomDungeon>.Instance.GetTroopList().SelectMany( t => t.listMonster ).Count() );
		GameSession.Click( "HUD_DungeonBattleMenuUI/AutoBattleButton" );
		GameSession.StepUntil( () => account.EnteredDungeonUnique == 0 && GameSession.IsShown( "DungeonClearResultUI/TouchScreen" ), 3000 );
		Assert.All( Singleton<DnRandomDungeon>.Instance.GetTroopList().SelectMany( t => t.listMonster ), m => Assert.True( m.State.IsDie() ) );
		Task<AiBattleTask>.Instance.autoBattle = false;
	}

	[Fact]
	public void ANestsRun_IsClearedByTheAutomaticBattle_AndItsResultLeadsToTheSkyIsland()
	{
		GameServer.Account account = Enter( 70001 );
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
		ClearByAutoBattle( account );

		// The nest is cleared with every mission met; its 3 keys and one of its three entries of the
		// day are gone, and the result tells the client so.
		Assert.Equal( 3, account.DungeonClears.Single( c => c.m_nDungeonTableID == NEST ).m_nClearRank );
		Assert.Equal( 7, Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.KEY ) );
		Assert.Equal( 2, Count( account, eTIME_COUNT.NEST ).m_nCurrentCount );
		GameSession.StepUntil( () => Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.NEST ) == 2 );
		Assert.Equal( 10000 + 45, account.Gold );

		// A nest's result opens no boxes: its touch goes on to the sky island.
		GameSession.Click( "DungeonClearResultUI/TouchScreen" );
		GameSession.StepUntil( () => DnIslandFrame.Instance != null && MonoSingleton<UIManager>.instance.IsCurUI( UIList.SkyIslandUI_MapView ) );
		Assert.False( MonoSingleton<UIManager>.instance.ContainsStack( UIList.ClearResultBoxUI ) );
		// The touch prompt stays up with the hidden result (a box would have closed it).
		TouchScreenUI.Instance.Open( false );
		GameSession.ToLoginScreen();
	}

	[Fact]
	public void ARaidsRun_IsClearedByTheAutomaticBattle_ToItsResultAndBox_AndBackToTheVillage()
	{
		// A Warrior with a skill in its first slot.
		GameServer.Account account = Enter( 70002, a =>
		{
			Count( a, eTIME_COUNT.RAID ).m_nCurrentCount = 1;
			DnSkillNet skill = new DnSkillNet();
			skill.m_nSkillID = 1010;
			skill.m_nLevel = 1;
			skill.m_nSlotIndex = (sbyte)eSkillSlot.SLOT_SKILL1;
			a.CurrentCharacter.Skills.Add( skill );
		} );
		int nBag = account.Inventory.Count;
		RaidParty();
		ClearByAutoBattle( account );
		// The automatic battle used the skill (AUTO_COMBAT allowed it): its mana was spent.
		Assert.True( DnActor.s_LocalActor.State.MP < 100 );

		// The monsters' gold and the raid's rank rewards (300, 500, 20 stones); its box is in the bag.
		Assert.Equal( 10000 + 45 + 800, account.Gold );
		Assert.Equal( nBag + 1, account.Inventory.Count );
		Assert.Equal( 0, Count( account, eTIME_COUNT.RAID ).m_nCurrentCount );

		// The result tells the client; once the missions' bars have filled, a touch opens the boxes.
		GameSession.StepUntil( () => Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.RAID ) == 0 );
		GameSession.StepUntil( () => { GameSession.Host.Click( "DungeonClearResultUI/TouchScreen" ); return GameSession.IsShown( "ClearResultBoxParent/Box1" ); } );
		GameSession.Click( "ClearResultBoxParent/Box1" );
		GameSession.StepUntil( () => GameSession.IsShown( "ClearResultBoxUI/Btn/Button_Village" ) );
		// The last raid of the day was run: it cannot be run again.
		Assert.False( GameHost.Find( "ClearResultBoxUI/Btn/Button_Retry" ).GetComponent<UIImageButton>().isEnabled );

		GameSession.Click( "ClearResultBoxUI/Btn/Button_Village" );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_MakeRoom" ) );
		GameSession.StepUntil( () => GameSession.LabelText( "HUD_GoldCash/Button_Gold/Label_Gold" ) == "10,845" );
		GameSession.ToLoginScreen();
	}
}
