using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The PvP fight: a match asked for from the PvP menu is fought in the PvP scene round by round
/// (Warriors: level 3 against level 1 wins), its result moves the points and the record, its log
/// keeps it, and the player goes back to the village.
/// </summary>
public class PvpFightTests
{
	const string HUD = "HUD_PvPUI/";

	static GameServer.ServerState State
	{
		get { return GameSession.Server.State; }
	}

	// An account of Warriors of these levels, its records set before it logs in, in the village.
	static GameServer.Account Enter( Action<GameServer.Account> setup, params int[] levels )
	{
		string id = GameSession.NewId( "pvf" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "Pf" ) );
		foreach( int level in levels )
			State.CreateCharacter( account, 1, (short)level );
		if( setup != null )
			setup( account );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_PvP" ) );
		GameSession.Step( 10 );
		return account;
	}

	static void OpenPvP()
	{
		GameSession.Click( "HUD_DungeonMenuUI/Button_PvP" );
		GameSession.StepUntil( () => GameSession.IsShown( "PvPMainMenuUI/Button_TagMatch" ) );
	}

	[Fact]
	public void ATagMatch_IsFoughtToItsResult_ThePointsAndRecordFollow_AndTheLogKeepsIt()
	{
		string rivalId = GameSession.NewId( "pvr" );
		GameServer.Account rival = State.CreateAccount( rivalId, rivalId, GameSession.NewId( "Pr" ) );
		State.CreateCharacter( rival, 1 );
		rival.Point = 55550;
		GameServer.Account account = Enter( a => { a.Point = 55555; a.TagMatchCharacterIndex = new byte[] { 1, 2, 3 }; }, 3, 3, 3 );
		long gold = account.Gold;

		OpenPvP();
		GameSession.Click( "PvPMainMenuUI/Button_TagMatch" );
		GameSession.StepUntil( () => Application.loadedLevelName == "PvPScene" && GameSession.IsShown( HUD + "Label_Rank2" ) );
		GameSession.StepUntil( () => GameSession.LabelText( HUD + "Label_Rank2" ) != "" );
		// The match took one of the day's five tickets, and the menu left.
		PvPTask pvp = Task<PvPTask>.Instance;
		Assert.True( pvp.isTagMatch );
		Assert.Equal( 4, Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.PVP ) );
		Assert.False( MonoSingleton<UIManager>.instance.ContainsStack( UIList.PvPMainMenuUI ) );
		// Each side's fighters and points; the rival has one fighter.
		Assert.Equal( "55,555", GameSession.LabelText( HUD + "Label_Rank1" ) );
		Assert.Equal( "55,550", GameSession.LabelText( HUD + "Label_Rank2" ) );
		Assert.Equal( "3", GameSession.LabelText( HUD + "Party/Left3/HPName/Level" ) );
		Assert.Equal( "1", GameSession.LabelText( HUD + "Party/Right1/HPName/Level" ) );
		Assert.False( GameSession.IsShown( HUD + "Party/Right2" ) );

		// The round's introduction, then the fight, until the rival's only fighter falls.
		DnPlayerActor enemy = pvp.listEnemyActors[0];
		GameSession.StepUntil( () => DnPvPFrame.Instance.phase == DnPvPFrame.PvPPhase.Fight );
		Assert.Equal( "0 : 0", PvPRoundInfoUI.Instance.LBL_Score.text );
		GameSession.StepUntil( () => DnPvPFrame.Instance.phase == DnPvPFrame.PvPPhase.Result, 6000 );
		Assert.True( enemy.State.IsDie() );
		Assert.Equal( "Win", GameSession.LabelText( HUD + "Party/Left1/Char_Result/Label" ) );

		// Rival 5 points below: a win takes 10, the first win of a streak 100 gold.
		GameSession.StepUntil( () => pvp.LastResult != null && pvp.LastResult.m_nTotalPoint == 55565 );
		Assert.Equal( 55565, account.Point );
		Assert.Equal( 1, account.PvpWin );
		Assert.Equal( 1, account.ContinueCount );
		Assert.Equal( gold + 100, account.Gold );
		Assert.Equal( "55,565", GameSession.LabelText( HUD + "Label_Rank1" ) );

		// Then the ranks' rewards beside the points, until the player closes them.
		GameSession.StepUntil( () => GameSession.IsShown( "PvPRewardPopUI/Button_Close" ) );
		Assert.Equal( "55,565", GameSession.LabelText( "PvPRewardPopUI/Rank" ) );
		Assert.Equal( new[] { "Rank.1", "Rank.2~10" }, UnityEngine.Object.FindObjectsOfType<PvpRewardRankItem>().Select( r => r.LBL_Title.text ).OrderBy( t => t ) );
		GameSession.Click( "PvPRewardPopUI/Button_Close" );

		// Back in the village the menu's log holds the match.
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_PvP" ) );
		GameSession.Step( 10 );
		OpenPvP();
		GameSession.StepUntil( () => pvp.LastLog != null && pvp.LastLog.m_kLogs.Length == 1 );
		DnResCharPvpLog.PvpLog log = pvp.LastLog.m_kLogs[0];
		Assert.Equal( rival.NickName, NetworkUtility.CharToString( log.m_szNickName ) );
		Assert.Equal( (byte)ePVP_RESULT.WIN, log.m_nPvpResult );
		Assert.Equal( 10, log.m_nRewardPoint );
		GameSession.Click( "PvPMainMenuUI/Button_Close" );
		GameSession.Step( 15 );
		Assert.Equal( 0, MonoSingleton<UIManager>.instance.OpenCount() );
	}

	[Fact]
	public void ALostTagMatch_BringsTheNextFighterInEachRound_AndEndsTheWinStreak()
	{
		string rivalId = GameSession.NewId( "pvr" );
		GameServer.Account rival = State.CreateAccount( rivalId, rivalId, GameSession.NewId( "Pr" ) );
		State.CreateCharacter( rival, 1, 3 );
		rival.Point = 44450;
		GameServer.Account account = Enter( a => { a.Point = 44444; a.ContinueCount = 2; a.TagMatchCharacterIndex = new byte[] { 3, 2, 1 }; }, 1, 1, 1 );

		OpenPvP();
		GameSession.Click( "PvPMainMenuUI/Button_TagMatch" );
		GameSession.StepUntil( () => Application.loadedLevelName == "PvPScene" && DnPvPFrame.Instance != null );
		PvPTask pvp = Task<PvPTask>.Instance;
		DnPlayerActor[] mine = pvp.listMyActors.ToArray();
		Assert.Equal( account.Slots[2].CharacterUnique, mine[0].UniqueID );

		// The first fighter falls: the second comes in for round 2, the score shown.
		GameSession.StepUntil( () => mine[0].State.IsDie(), 6000 );
		GameSession.StepUntil( () => DnPvPFrame.Instance.phase == DnPvPFrame.PvPPhase.Loading );
		Assert.Equal( "0 : 1", PvPRoundInfoUI.Instance.LBL_Score.text );
		Assert.Same( mine[1], pvp.listMyActors[0] );
		GameSession.StepUntil( () => DnPvPFrame.Instance.phase == DnPvPFrame.PvPPhase.Fight );
		Assert.Same( mine[1], pvp.listEnemyActors[0].GetComponent<MAAiComponent>().target );

		// The last falls: lost; 10 points go, and the streak ends.
		GameSession.StepUntil( () => pvp.LastResult != null, 12000 );
		Assert.All( mine, m => Assert.True( m.State.IsDie() ) );
		Assert.Equal( 44434, account.Point );
		Assert.Equal( 0, account.ContinueCount );
		Assert.Equal( 1, account.PvpLose );
		GameSession.StepUntil( () => GameSession.IsShown( "PvPRewardPopUI/Button_Close" ) );
		GameSession.Click( "PvPRewardPopUI/Button_Close" );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_PvP" ) );
		Assert.Equal( 0, MonoSingleton<UIManager>.instance.OpenCount() );
	}
}
