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
		if( setup != null )
			setup( account );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" ) );
		GameSession.Step( 10 );
		return account;
	}

	static CollectionNet Collected( int monsterID, short bookID, short count )
	{
		CollectionNet net = new CollectionNet();
		net.m_nMonsterID = monsterID;
		net.m_nCollectionID = bookID;
		net.m_nCount = count;
		return net;
	}

	static void OpenLobbyMenu( string button )
	{
		GameSession.Click( "HUD_LobbyMenuUI/OpenBtn" );
		GameSession.Step( 20 );
		GameSession.Click( "HUD_LobbyMenuUI/Btns/BtnObjs/" + button );
	}

	[Fact]
	public void MonsterBook_ShowsTheCollection_AndTakesAMasteredRewardOnce()
	{
		GameServer.Account account = InVillage( a =>
		{
			a.Collections.Add( Collected( 60001, 6001, 2 ) );
			a.Collections.Add( Collected( 60002, 6003, 3 ) );
		}, 1 );

		OpenLobbyMenu( "Button_MonsterCollection" );
		GameSession.StepUntil( () => GameSession.IsShown( "CollectionTable/MonsterCollection_00_001" ) );
		Assert.Equal( "+5", GameSession.LabelText( "MonsterCollection_00_000/EffectLabel01" ) );

		// The wolf's three kills master its level: its reward (10 dragon stones) is taken once.
		GameSession.Click( "CollectionTable/MonsterCollection_00_001" );
		GameSession.StepUntil( () => GameSession.IsShown( "MonsterCollectionInfoUI/MonsterName" ) );
		Assert.Equal( "Wolf", GameSession.LabelText( "MonsterCollectionInfoUI/MonsterName" ) );
		Assert.Equal( "Mastery (3/3)", GameSession.LabelText( "MonsterCollectionInfoUI/Mastery" ) );
		GameSession.Click( "MonsterCollectionInfoUI/RewardButton" );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Cash == 10 );
		Assert.True( account.Collections.Single( c => c.m_nMonsterID == 60002 ).m_bGetReward );
		Assert.False( GameSession.IsShown( "MonsterCollectionInfoUI/RewardButton" ) );

		GameSession.Click( "MonsterCollectionInfoUI/Button_Close" );
		GameSession.Click( "MonsterCollectionUI/Button_Close" );
	}

	// What the client's reward button asks, sent as it sends it.
	static void AskMonsterReward( int monsterID, int bookID )
	{
		DnReqCollectionMonsterReward req = new DnReqCollectionMonsterReward();
		req.m_nMonsterID = monsterID;
		req.m_nCollectionID = bookID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketCollection( DnProtocol.eSubCommand_Collection.MONSTER_REWARD, req );
	}

	[Fact]
	public void MonsterBook_TheServerRefusesARewardNotMasteredOrTakenAlready_AndAMasteredLevelLeadsToTheNext()
	{
		GameServer.Account account = InVillage( a =>
		{
			a.Collections.Add( Collected( 60001, 6001, 5 ) );
			a.Collections.Add( Collected( 60003, 6004, 1 ) );
		}, 1 );

		AskMonsterReward( 60003, 6004 );
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );
		GameSession.DismissBoxes();
		Assert.Equal( 10000, account.Gold );

		// The goblin's first level: its 500 gold, then the second level from a count of 0 with the
		// first level's buff kept.
		AskMonsterReward( 60001, 6001 );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Gold == 10500 );
		CollectionTask.MonsterCollection goblin = Task<CollectionTask>.Instance.GetMonsterCollections( 60001 );
		Assert.Equal( 2, goblin.RESOURCE._Level );
		Assert.Equal( 0, goblin.m_nCount );
		Assert.Contains( Task<CollectionTask>.Instance.GetMonsterCollectionBuffResource(), b => b.TableID == 6001 );

		AskMonsterReward( 60001, 6001 );
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );
		GameSession.DismissBoxes();
		Assert.Equal( 10500, account.Gold );
	}
}
