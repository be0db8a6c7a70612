using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The fights of the altar of the dragon and the run of the dragon road's stages: against the
/// stand-in's accounts.
/// </summary>
public class AltarRoadTests
{
	static GameServer.ServerState State
	{
		get { return GameSession.Server.State; }
	}

	// An account with characters of these classes, its records set before it logs in, standing in
	// the village.
	static GameServer.Account Enter( Action<GameServer.Account> setup, params byte[] classes )
	{
		string id = GameSession.NewId( "alt" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "Al" ) );
		foreach( byte classID in classes )
			State.CreateCharacter( account, classID );
		if( setup != null )
			setup( account );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_MakeRoom" ) );
		GameSession.Step( 10 );
		return account;
	}

	// Back at the login, the fight's screens closed.
	static void Leave()
	{
		GameSession.DismissBoxes();
		MonoSingleton<UIManager>.instance.CloseUI( UIList.ClearResultBoxUI );
		Task<AiBattleTask>.Instance.autoBattle = false;
		GameSession.ToLoginScreen();
	}

	//================================================================================//
	//	The altar's fights															  //
	//================================================================================//

	const string ALTAR = "EnterAltarOfDragonUI/";
	const string PICK = "AltarCharacterSelectUI/MainPanel/CharacterSlots/AltarCharacterSlot(Clone)";

	[Fact]
	public void TheAltarsReset_ItsParty_AndAFightWon_GiveTheStagesBox_AndTheAltarGoesOnToItsNextStage()
	{
		// Two rivals the nearest in team level, the first the older.
		GameServer.Account rival = null;
		for( int i = 0; i < 2; ++i )
		{
			GameServer.Account other = State.CreateAccount( GameSession.NewId( "riv" ), "x", GameSession.NewId( "Rv" ) );
			State.CreateCharacter( other, 3 );
			other.TeamLevel = 77;
			rival = rival ?? other;
		}
		GameServer.Account account = Enter( a => { a.TeamLevel = 77; a.Slots[0].Level = 3; a.AltarStage = 3; }, 1, 2 );
		int nBag = account.Inventory.Count;

		// The altar at its last stage; the reset takes it back to its first.
		GameSession.Click( "HUD_DungeonMenuUI/Button_AltarOfDragon" );
		GameSession.StepUntil( () => GameSession.IsShown( ALTAR + "Button_Start" ) );
		GameSession.Step( 5 );
		Assert.Equal( "Stage 3/3", GameSession.LabelText( ALTAR + "ProgressStageLabel" ) );
		Assert.Equal( "Continue", GameSession.LabelText( ALTAR + "Button_Start/Label" ) );
		Assert.Equal( "3/3", GameSession.LabelText( ALTAR + "StartInfo/CountLabel" ) );
		GameSession.Click( ALTAR + "Btn_InitStage" );
		GameSession.StepUntil( () => GameSession.LabelText( ALTAR + "Button_Start/Label" ) == "Start" );
		Assert.Equal( 1, account.AltarStage );
		Assert.False( GameHost.Find( ALTAR + "Btn_InitStage" ).GetComponent<BoxCollider>().enabled );

		// The current character stands in the first place; the second, picked, costs 1000 gold.
		// The party goes in for a ticket and the gold.
		GameSession.Click( ALTAR + "CharacterSlots/CharacterSlot2/SelectBtn" );
		GameSession.StepUntil( () => GameObject.FindObjectsOfType<CharacterSelectItem>().Length >= 2 );
		GameSession.Step( 5 );
		UICamera.Click( GameObject.FindObjectsOfType<CharacterSelectItem>()[1].gameObject );
		GameSession.Click( "CharacterSelectUI/MainPanel/Button_Select" );
		GameSession.StepUntil( () => GameSession.IsShown( ALTAR + "CharacterSlots/CharacterSlot2/CharacterInfo/NameLabel" ) );
		GameSession.StepUntil( () => GameSession.LabelText( ALTAR + "StartInfo/CostLabel" ) == "1000" );
		GameSession.Click( ALTAR + "Button_Start" );
		GameSession.StepUntil( () => Application.loadedLevelName == "AltarOfDragonScene" );
		Assert.Equal( 9000, Task<PlayerTask>.Instance.Inventory.Gold );
		Assert.Equal( 2, Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.ALTAR_DRAGON ) );

		// The altar: the party's fighter, then the rival the search found.
		GameSession.StepUntil( () => Application.loadedLevelName == "AltarOfDragonScene" && GameSession.IsShown( PICK + "1/SelectBtn" ) );
		Assert.Equal( "Choose your fighter", GameSession.LabelText( "AltarCharacterSelectUI/MainPanel/TitleLabel" ) );
		GameSession.Click( PICK + "1/SelectBtn" );
		GameSession.StepUntil( () => GameSession.IsShown( "AltarCharacterSelectUI/ReFindInfo/Button_ReFind" ) );
		Assert.Equal( "Choose your rival", GameSession.LabelText( "AltarCharacterSelectUI/MainPanel/TitleLabel" ) );
		Assert.Equal( rival.NickName, GameSession.LabelText( PICK + "1/NickName" ) );
		GameSession.Click( PICK + "1/SelectBtn" );
		GameSession.StepUntil( () => account.AltarRival != 0 );
		Assert.Equal( "STAGE 1", GameSession.LabelText( "AltarStageUI/TitleLabel" ) );

		// The fight, won: the stage's box, and the altar at its second stage.
		GameSession.StepUntil( () => GameSession.IsShown( "ClearResultBoxParent/Box1" ), 3000 );
		Assert.Equal( 2, account.AltarStage );
		Assert.Equal( nBag + 1, account.Inventory.Count );
		GameSession.Click( "ClearResultBoxParent/Box1" );
		GameSession.StepUntil( () => GameSession.IsShown( "ClearResultBoxUI/AltarBtn" ) );
		Assert.NotNull( Task<PlayerTask>.Instance.Inventory.GetFindItemUniqueID( account.Inventory.Last().SerialID ) );
		GameSession.Click( "ClearResultBoxUI/AltarBtn" );
		GameSession.StepUntil( () => GameSession.IsShown( PICK + "1/SelectBtn" ) );
		Assert.Equal( "Choose your fighter", GameSession.LabelText( "AltarCharacterSelectUI/MainPanel/TitleLabel" ) );
		Assert.Equal( 2, Task<AltarOfDragonTask>.Instance.CurrentStage );

		// The beaten rival is picked no more.
		GameSession.Click( PICK + "1/SelectBtn" );
		GameSession.StepUntil( () => GameSession.IsShown( "AltarCharacterSelectUI/ReFindInfo/Button_ReFind" ) );
		Assert.True( GameSession.IsShown( PICK + "1/DieInfo" ) );
		Assert.False( GameSession.IsShown( PICK + "1/SelectBtn" ) );
		Leave();
	}

	//================================================================================//
	//	The dragon road's stages													  //
	//================================================================================//

	// The road's next stage as the reward box shows it, started.
	static void NextStage()
	{
		GameSession.StepUntil( () => GameSession.IsShown( "DL_NextStageRewardViewUI/Btn_Next" ) );
		GameSession.Click( "DL_NextStageRewardViewUI/Btn_Next" );
	}

	// The road's stage fought and ended, and the touch that shows the next.
	static void RunStage()
	{
		GameSession.StepUntil( () => Application.loadedLevelName == "DragonRoadScene" && Singleton<DnRandomDungeon>.Instance.GetTroopList().Count > 0 );
		GameSession.StepUntil( () => GameSession.IsShown( "ClearResultBoxUI/TouchScreenLabel" ), 6000 );
		GameSession.Click( "ClearResultBoxUI/TouchScreenLabel" );
	}

	[Fact]
	public void RoadStagesAreFoughtAndEnded_TheirRewardsMailed_AndTheRoadsEndResetsIt()
	{
		GameServer.Account account = Enter( a => { a.DragonRoadPresetID = 130300; a.DragonRoadStage = 1; a.Slots[0].Level = 3; }, 1 );
		// The login tells the road and its stage reached.
		DragonRoadTask road = Task<DragonRoadTask>.Instance;
		Assert.Equal( 130300, road.PresetID );
		Assert.Equal( 1, road.StageNum );
		int nMail = account.Mails.Count;

		// The village's road button shows the next stage; its start takes the stage's 2 keys.
		GameSession.Click( "HUD_LobbyUI_Left/Btn_DragonRoad" );
		Assert.Equal( "2", GameSession.LabelText( "DL_NextStageRewardViewUI/Stage" ) );
		NextStage();
		GameSession.StepUntil( () => Application.loadedLevelName == "DragonRoadScene" );
		Assert.Equal( 130302, account.DragonRoadPlaying );
		Assert.Equal( 130302, road.CurrentStageTableID );
		Assert.Equal( 8, Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.KEY ) );

		// The party fights by itself; the cleared stage's banner ends it, and its box waits for a touch.
		GameSession.StepUntil( () => GameSession.IsShown( "DungeonClear_UI/Message" ), 6000 );
		Assert.Equal( "Stage clear!", GameSession.LabelText( "DungeonClear_UI/Message" ) );
		RunStage();
		Assert.Equal( 2, account.DragonRoadStage );
		Assert.Equal( 2, road.StageNum );
		Assert.Equal( nMail + 1, account.Mails.Count );

		// The next stage, the road's last: its end leaves the road, reset, for the village.
		Assert.Equal( "3", GameSession.LabelText( "DL_NextStageRewardViewUI/Stage" ) );
		Assert.Equal( "A dragon's box", GameSession.LabelText( "DL_NextStageRewardViewUI/RewardDesc" ) );
		NextStage();
		GameSession.StepUntil( () => account.DragonRoadPlaying == 130303 );
		RunStage();
		Assert.Equal( 3, account.DragonRoadStage );
		Assert.Equal( nMail + 2, account.Mails.Count );
		Assert.Equal( "", GameSession.LabelText( "DL_NextStageRewardViewUI/Stage" ) );
		NextStage();
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && road.PresetID == 0 );
		Assert.Equal( 0, account.DragonRoadPresetID );
		Assert.Equal( 0, account.DragonRoadStage );
		Leave();
	}
}
