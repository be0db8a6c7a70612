using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A dungeon run: the dungeon's scene built from its rows, the actions and their signals, the
/// automatic battle, the in-dungeon panels, the revival of a fallen party, the result and its
/// reward boxes, and the tutorial a new account is led to. Stage 70001 (Forest 1-1) holds two
/// goblins in its block and a red dragon in its last room, which a character of level 1 clears;
/// stage 70002 six dragons in its block, before which a new party falls.
/// </summary>
public class DungeonRunTests
{
	const int STAGE1 = 70001, STAGE2 = 70002, GOBLIN = 70001, DRAGON = 70002, TUTORIAL = 110001;

	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	// An account with a character of the class, a Warrior unless another is named (its records set
	// before it logs in), in the dungeon of the stage, once the stage's start has handed the run over.
	static GameServer.Account EnterRun( int stage, Action<GameServer.Account> setup = null, byte classID = 1 )
	{
		string id = GameSession.NewId( "run" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Rn" ) );
		Server.State.CreateCharacter( account, classID );
		if( setup != null )
			setup( account );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_MakeRoom" ) );
		GameSession.Step( 10 );

		GameSession.Click( "HUD_DungeonMenuUI/Button_MakeRoom" );
		GameSession.StepUntil( () => GameSession.IsShown( "ThemeUI_01(Clone)/1-1" ) );
		GameSession.Click( "ThemeUI_01(Clone)/" + ( stage == STAGE1 ? "1-1" : "1-2" ) );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonStageInfoUIRE/Btn_Next" ) );
		GameSession.Click( "EnterDungeonStageInfoUIRE/Btn_Next" );
		GameSession.StepUntil( () => GameSession.IsShown( "EnterDungeonPartyUI/Button_Enter" ) );
		GameSession.Step( 10 );
		GameSession.Click( "EnterDungeonPartyUI/Button_Enter" );
		GameSession.StepUntil( () => Application.loadedLevelName == "DungeonScene" && Singleton<DnRandomDungeon>.Instance.bFSMFinished );
		return account;
	}

	static void Cleared( GameServer.Account account, int stage )
	{
		DungeonClearInfo info = new DungeonClearInfo();
		info.m_nDungeonTableID = stage;
		info.m_nClearRank = 1;
		account.DungeonClears.Add( info );
	}

	static void LearnSkill1010( GameServer.Account account )
	{
		DnSkillNet skill = new DnSkillNet();
		skill.m_nSkillID = 1010;
		skill.m_nLevel = 1;
		skill.m_nSlotIndex = (sbyte)eSkillSlot.SLOT_SKILL1;
		account.CurrentCharacter.Skills.Add( skill );
	}

	static DnMonsterActor[] Monsters()
	{
		return Singleton<DnRandomDungeon>.Instance.GetTroopList().SelectMany( t => t.listMonster ).ToArray();
	}

	// Out of the run, with its screens closed and the automatic battle off, at the login.
	static void Leave()
	{
		GameSession.Step( 10 );
		Task<AiBattleTask>.Instance.autoBattle = false;
		MAAiReceiver.activeAllAI = true;
		if( DungeonClearResultUI._IS_INSTANCED )
			DungeonClearResultUI.Instance.CloseUI();
		MonoSingleton<UIManager>.instance.CloseUI( UIList.ClearResultBoxUI );
		MonoSingleton<UIManager>.instance.CloseUI( UIList.Revival_UI_Item );
		GameSession.DismissBoxes();
		GameSession.ToLoginScreen();
	}

	[Fact]
	public void TheDungeon_IsLaidOutFromItsRows_WithItsPartyAndMonsters()
	{
		EnterRun( STAGE1 );

		// The start room, one block east of it, and the boss room, whose gate stands 3 east of its
		// middle; the boss room is off while the player is far from it.
		DnRandomDungeon dungeon = Singleton<DnRandomDungeon>.Instance;
		Assert.Equal( "Room_Start(Clone)", UnityEngine.Object.FindObjectsOfType<DnDungeonRoom>().Single().name );
		Assert.Equal( new Vector3( 15f, 0f, 0f ), UnityEngine.Object.FindObjectsOfType<DnDungeonBlock>().Single().trans.position );
		Assert.True( dungeon.IsAtGate( new Vector3( 28f, 0f, 0f ) ) );
		Assert.False( dungeon.IsAtGate( DnActor.s_LocalActor.trans.position ) );

		Assert.Equal( new[] { GOBLIN, GOBLIN, DRAGON }, Monsters().Select( m => m.State.ClassID ).OrderBy( c => c ) );
		Assert.Equal( 200, Monsters().Single( m => m.State.ClassID == DRAGON ).State.HP );
		Assert.Equal( DnMonsterState.Grade.Unique, ( (DnMonsterState)Monsters().Single( m => m.State.ClassID == DRAGON ).State ).grade );
		Assert.True( DnActor.s_LocalActor is DnLocalPlayerActor );
		Assert.Equal( 300, DnActor.s_LocalActor.State.HP );
		// The height grid's way from the start room leads to the boss room; its walls stand across it.
		Assert.NotEmpty( DnHeightDivision.Instance.FindPath( DnActor.s_LocalActor.trans.position, new Vector3( 25f, 0f, 0f ) ) );
		Assert.NotEqual( 0, DnHeightDivision.Instance.GetAttribute( new Vector3( 15f, 0f, 4.9f ) ) );
		Leave();
	}

	[Fact]
	public void TheActionFilesSignals_HitBurnAndBuff_AsTheyAreWritten()
	{
		EnterRun( STAGE1, LearnSkill1010 );
		MAAiReceiver.activeAllAI = false;
		DnActor me = DnActor.s_LocalActor;
		DnMonsterActor goblin = Monsters().First( m => m.State.ClassID == GOBLIN );
		DnMonsterActor goblin2 = Monsters().Last( m => m.State.ClassID == GOBLIN );
		me.trans.position = goblin.trans.position - new Vector3( 1.5f, 0f, 0f );
		me.trans.forward = Vector3.right;
		goblin2.trans.position = me.trans.position + new Vector3( 0f, 0f, -4f );

		// Attack1's Hit: 100% of the Warrior's 30, less the goblin's defence of 2.
		me.CmdAction( "Attack1", 0, 0f, 0f, false );
		GameSession.Step( 15 );
		Assert.Equal( 60 - 28, goblin.State.HP );

		// Skill_1010: its HitSphere hits at 200%, its StateEffect (stateresult 60001) adds 5 to the
		// attack for 10 seconds; its mana is paid.
		Assert.True( me.SkillUser.GetSlot( (int)eSkillSlot.SLOT_SKILL1 ).Cast() );
		GameSession.Step( 15 );
		Assert.True( goblin.State.IsDie() );
		Assert.Equal( 35, me.State.GetMeanDamage() );
		Assert.Equal( 90, me.State.MP );

		// The dragon's Fire: the Projectile signal shoots a fireball (DnProjectileTrajectoriesLinear),
		// which flies at the Warrior and hits it at 150% of 45, less its defence of 20.
		DnMonsterActor dragon = Monsters().Single( m => m.State.ClassID == DRAGON );
		dragon.trans.position = me.trans.position + new Vector3( 5f, 0f, 0f );
		dragon.CmdLook( me );
		Assert.True( dragon.SkillUser.UseSkill( dragon.SkillUser.GetSkillList().Single( s => s.GetActionName() == "Fire" ) ) );
		GameSession.StepUntil( () => UnityEngine.Object.FindObjectOfType<DnProjectile>() != null, 60 );
		GameSession.StepUntil( () => me.State.HP < 300, 60 );
		Assert.Equal( 300 - 48, me.State.HP );
		GameSession.StepUntil( () => UnityEngine.Object.FindObjectOfType<DnProjectile>() == null, 30 );

		// Skill_1030's chain blade (DnProjectileTrajectoriesLinearChain) hits the first foe before the
		// Warrior at 120% of its 35, then flies on from it to the next.
		goblin2.trans.position = me.trans.position + new Vector3( 3f, 0f, 0f );
		dragon.trans.position = me.trans.position + new Vector3( 7f, 0f, 0f );
		me.trans.forward = Vector3.right;
		DnSkill chain = DnSkill.Create( 1030, 1, me.UniqueID );
		me.CmdAction( chain.GetActionName(), 0, 0f, 0f, false );
		GameSession.StepUntil( () => dragon.State.HP < 200, 90 );
		Assert.Equal( 60 - ( 42 - 2 ), goblin2.State.HP );
		Assert.Equal( 200 - ( 42 - 5 ), dragon.State.HP );
		Leave();
	}

	[Fact]
	public void ThePanelsOfTheRun_ShowItsStage_Time_HitPoints_Boss_Buffs_AndShortMana()
	{
		EnterRun( STAGE1, LearnSkill1010 );
		MAAiReceiver.activeAllAI = false;
		Assert.Equal( "[FFFFFF]Chapter 1[-] [F6E7B4]The Forest[-] [FFFFFF]1-1[-]", GameSession.LabelText( "DungeonEnterAlarmUI/Lbl_StageName" ) );
		Assert.Matches( @"^\d\d:\d\d$", GameSession.LabelText( "HUD_DungeonSettingMenuUI/TimerLabel" ) );
		Assert.Equal( "300/300", GameSession.LabelText( "HUD_TargetPlayerEnergeUI/HP_Label" ) );
		Assert.True( GameSession.IsShown( "Managed/DungeonMinimap" ) );

		DnActor me = DnActor.s_LocalActor;
		DnMonsterActor dragon = Monsters().Single( m => m.State.ClassID == DRAGON );
		me.trans.position = dragon.trans.position - new Vector3( 1.5f, 0f, 0f );
		me.trans.forward = Vector3.right;
		GameSession.Click( "HUD_DungeonBattleMenuUI/SkillButton" );
		GameSession.Step( 15 );
		Assert.Equal( "Red Dragon", GameSession.LabelText( "HUD_BossMonsterGaugeUI/Name" ) );
		Assert.True( GameSession.IsShown( "HUD_DungeonBattleMenuUI/Buffs/Buff_60001" ) );
		Assert.False( GameSession.IsShown( "HUD_DungeonBattleMenuUI/ControlUINoMp" ) );

		// The boss's bar, shown in its top layers, drains over frames after a hit.
		Assert.True( GameSession.IsShown( "HUD_BossMonsterGaugeUI/HP0" ) );
		UISlider bar = GameHost.Find( "HUD_BossMonsterGaugeUI/HP1" ).GetComponent<UISlider>();
		dragon.State.AddDamage( dragon.State.HP / 2 );
		GameSession.Step( 2 );
		float draining = bar.sliderValue;
		GameSession.Step( 10 );
		Assert.True( bar.sliderValue < draining );

		me.State.AddDamage( 50 );
		me.State.MP = 0;
		GameSession.Click( "HUD_DungeonBattleMenuUI/SkillButton" );
		Assert.True( GameSession.IsShown( "HUD_DungeonBattleMenuUI/ControlUINoMp" ) );
		Assert.Equal( "250/300", GameSession.LabelText( "HUD_TargetPlayerEnergeUI/HP_Label" ) );

		// The buff lasts its 10 seconds; the stage's banner its 2.5.
		GameSession.Step( 300 );
		Assert.False( GameSession.IsShown( "HUD_DungeonBattleMenuUI/Buffs/Buff_60001" ) );
		Assert.False( GameSession.IsShown( "DungeonEnterAlarmUI/Lbl_StageName" ) );
		Assert.False( GameSession.IsShown( "HUD_DungeonBattleMenuUI/ControlUINoMp" ) );
		Leave();
	}

	[Fact]
	public void AFallenParty_IsRevivedForDragonStones_AndTheBackKeyLeadsOutOfTheRun()
	{
		GameServer.Account account = EnterRun( STAGE2, a => { Cleared( a, STAGE1 ); a.ChargeCash = 0; a.GameCash = 15; } );
		// The dragons strike the party down.
		GameSession.Click( "HUD_DungeonBattleMenuUI/AutoBattleButton" );
		GameSession.StepUntil( () => GameSession.IsShown( "Revival_UI_Item/Panel/Button_Revive" ), 2000 );
		Assert.True( DnActor.s_LocalActor.State.IsDie() );
		Assert.Equal( "Revive the party for 10 dragon stones", GameSession.LabelText( "Revival_UI_Item/Panel/CostLabel" ) );

		// The fight stops, and the dragons and what they threw leave it, so that no blow lands
		// before the hit points are read.
		MAAiReceiver.activeAllAI = false;
		foreach( DnMonsterActor monster in Monsters() )
			monster.gameObject.SetActive( false );
		foreach( DnProjectile projectile in UnityEngine.Object.FindObjectsOfType<DnProjectile>() )
			projectile.gameObject.SetActive( false );
		GameSession.Click( "Revival_UI_Item/Panel/Button_Revive" );
		GameSession.StepUntil( () => !DnActor.s_LocalActor.State.IsDie() );
		Assert.Equal( 5, account.GameCash );
		Assert.Equal( 5, Task<PlayerTask>.Instance.Inventory.Cash );
		Assert.Equal( 300, DnActor.s_LocalActor.State.HP );
		GameSession.StepUntil( () => !GameSession.IsShown( "Revival_UI_Item/Panel" ) );

		// The back key opens the screen in a fight: the party stands, so only leaving is offered.
		Task<AiBattleTask>.Instance.autoBattle = false;
		GameSession.Host.Key( "Escape" );
		GameSession.Step( 3 );
		Assert.True( GameSession.IsShown( "Revival_UI_Item/Panel/Button_Leave" ) );
		Assert.False( GameHost.Find( "Revival_UI_Item/Panel/Button_Revive" ).GetComponent<BoxCollider>().enabled );
		GameSession.Click( "Revival_UI_Item/Panel/Button_Leave" );
		GameSession.StepUntil( () => account.EnteredDungeonUnique == 0 && GameSession.IsShown( "DungeonClearResultUI/TouchScreen" ) );
		Assert.DoesNotContain( account.DungeonClears, c => c.m_nDungeonTableID == STAGE2 );
		Assert.Equal( 0, account.TeamExp );
		Leave();
	}

	[Fact]
	public void WithoutTheStones_ThePartyStaysDown_AndNoRevivalIsAsked()
	{
		EnterRun( STAGE2, a => { a.ChargeCash = 0; a.GameCash = 5; } );
		GameSession.Click( "HUD_DungeonBattleMenuUI/AutoBattleButton" );
		GameSession.StepUntil( () => GameSession.IsShown( "Revival_UI_Item/Panel/Button_Revive" ), 2000 );

		int mark = GameSession.LogMark;
		GameSession.Click( "Revival_UI_Item/Panel/Button_Revive" );
		GameSession.Step( 10 );
		Assert.Equal( "Not enough dragon stones.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "DUNGEON_REVIVE" ) );
		GameSession.DismissBoxes();
		Assert.True( DnActor.s_LocalActor.State.IsDie() );
		Leave();
	}

	[Fact]
	public void TheAutomaticBattle_ClearsTheRooms_AndTheResultShowsItsBoxAndOneMore_AndTheVillageHasTheRewards()
	{
		// An Archer, whose shot the automatic battle fires.
		GameServer.Account account = EnterRun( STAGE1, a => { a.ChargeCash = 0; a.GameCash = 25; }, 2 );
		int nBag = account.Inventory.Count;
		DnActor me = DnActor.s_LocalActor;
		GameSession.Click( "HUD_DungeonBattleMenuUI/AutoBattleButton" );
		Assert.True( Task<AiBattleTask>.Instance.autoBattle );
		GameSession.StepUntil( () => Task<DungeonTask>.Instance.dungeonFSM.ActiveStateName == "Clear", 2000 );

		// The rooms are cleared, the drops taken on the way, and the party walked out of the gate;
		// the server allowed the skills that use themselves (AUTO_COMBAT; NestRaidTests: a
		// Warrior's skill used). Three monsters of level 1 give 20 experience and drop 15 gold each.
		Assert.All( Monsters(), m => Assert.True( m.State.IsDie() ) );
		Assert.True( Singleton<DnRandomDungeon>.Instance.IsAtGate( me.trans.position ) );
		Assert.Equal( 1, Task<VipSystemTask>.Instance.AutoSkillEnable );
		Assert.Equal( 60, Task<DungeonTask>.Instance.DungeonTakeEXP );
		Assert.Equal( 45, Task<ItemTask>.Instance.mPlayerDungeonItemInfo.mTotalDropGoldItem );
		Assert.Empty( UnityEngine.Object.FindObjectsOfType<DnDropItem>() );
		GameSession.StepUntil( () => account.EnteredDungeonUnique == 0 && GameSession.IsShown( "DungeonClearResultUI/TouchScreen" ) );

		// The monsters' gold, 45, and the rank rewards of ranks 1 and 2 (100, 200) and 3 (10
		// stones): all three missions were met. The character's 60 experience, a clear's 10 team
		// experience, the box the server drew is in the bag, and the monster book counts the goblins.
		Assert.Equal( 10000 + 45 + 300, account.Gold );
		Assert.Equal( 35, account.GameCash );
		Assert.Equal( 60, account.CurrentCharacter.Exp );
		Assert.Equal( 10, account.TeamExp );
		Assert.Equal( 3, account.DungeonClears.Single().m_nClearRank );
		Assert.Equal( nBag + 1, account.Inventory.Count );
		Assert.Equal( 2, account.Collections.Single( c => c.m_nMonsterID == GOBLIN ).m_nCount );
		Assert.Equal( "Defeat 3 monsters", GameSession.LabelText( "Mission1/Name" ) );
		Assert.Equal( "+60 EXP", GameSession.LabelText( "RightTop/Party1/Exp" ) );
		Assert.Equal( "45", GameSession.LabelText( "DungeonClearResultUI/Gold" ) );

		// Once the missions' bars have filled, a touch opens the boxes; the one touched shows the
		// reward the server gave.
		GameSession.Step( 150 );
		Assert.Equal( 0.6f, GameHost.Find( "RightTop/Party1/ExpBar" ).GetComponent<UISlider>().sliderValue, 3 );
		GameSession.Click( "DungeonClearResultUI/TouchScreen" );
		GameSession.StepUntil( () => GameSession.IsShown( "ClearResultBoxParent/Box2" ) );
		GameSession.Click( "ClearResultBoxParent/Box2" );
		GameSession.StepUntil( () => GameSession.IsShown( "ClearResultBoxUI/Btn/Button_Village" ) );
		DnItemNet got = account.ResultBoxes[account.ResultBoxesTaken.Single()];
		Assert.True( GameSession.IsShown( "ClearResultBoxParent/Box2/Got" ) );
		Assert.StartsWith( got.ItemID == 70502 ? "Iron Sword" : "Healing Herb", GameSession.LabelText( "ClearResultBoxParent/Box2/Name" ) );
		Assert.NotNull( Task<PlayerTask>.Instance.Inventory.GetFindItemUniqueID( got.SerialID ) );

		// One more box for the stage's 10 stones.
		GameSession.Click( "ClearResultBoxUI/OneMoreBtn" );
		GameSession.StepUntil( () => account.ResultExtraPicked );
		GameSession.Step( 10 );
		Assert.Equal( 25, account.GameCash );
		Assert.Equal( nBag + 2, account.Inventory.Count );
		Assert.Equal( 2, Task<PlayerTask>.Instance.Inventory.GetList().Count( i => account.ResultBoxes.Any( b => b.SerialID == i.UniqueID ) ) );

		// VILLAGE: back with the rewards, the experience and the team experience.
		GameSession.Click( "ClearResultBoxUI/Btn/Button_Village" );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_DungeonMenuUI/Button_MakeRoom" ) );
		// Rank 3's special reward is a star.
		GameSession.StepUntil( () => GameSession.LabelText( "HUD_GoldCash/Button_Gold/Label_Gold" ) == "10,345" && GameSession.LabelText( "HUD_GoldCash/Button_Star/Label_Star" ) == "1" );
		Assert.Equal( "3", GameSession.LabelText( "HUD_GoldCash/Button_StageStar/Label_StageStar" ) );
		Assert.Equal( 10, Task<PlayerTask>.Instance.TeamExp );
		Assert.Equal( 60, Task<PlayerTask>.Instance.GetCurrentActorBaseNet().EXP );
		Assert.Equal( "EXP 60%", GameSession.LabelText( "HUD_CharInfoUI/ExpLabel" ) );
		Assert.False( MonoSingleton<UIManager>.instance.ContainsStack( UIList.ClearResultBoxUI ) );
		Assert.False( GameSession.IsShown( "DungeonClearResultUI/TouchScreen" ) );
		GameSession.ToLoginScreen();
	}

	[Fact]
	public void ANewAccount_PlaysTheTutorialToItsEnd_AndIsNotLedThereAgain()
	{
		string id = GameSession.NewId( "tut" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Tu" ) );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == DnDungeonFrame.TUTORIAL_SCENE && GameSession.IsShown( "MessageBoxUI/Panel/Button_OK" ) );
		Assert.Equal( "Play the tutorial?", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );

		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => GameSession.IsShown( "Managed/TutorialUI" ) );
		Assert.Equal( "Touch AUTO and your hero fights by itself.", GameSession.LabelText( "TutorialUI/Description" ) );
		Assert.False( GameHost.Find( "HUD_DungeonBattleMenuUI/AutoBattleButton" ).GetComponent<BoxCollider>().enabled );
		Assert.Equal( 3, DnActor.s_LocalActor.State.Level );
		Assert.All( Monsters(), m => Assert.False( m.gameObject.activeSelf ) );

		// The page closes; the tutorial's troop comes and its forced automatic battle beats it.
		GameSession.Click( "Managed/TutorialUI" );
		GameSession.StepUntil( () => GameSession.IsShown( "TutorialImageUI/Panel/UIGrid" ), 2000 );
		Assert.True( Task<AiBattleTask>.Instance.autoBattle );
		Assert.Equal( 2, Monsters().Length );
		Assert.All( Monsters(), m => Assert.True( m.State.IsDie() ) );

		// The last picture's button ends it: the server hears, and a character is made.
		GameSession.Click( "TutorialImageItem(Clone)/NextButton" );
		GameSession.StepUntil( () => Application.loadedLevelName == "CharCreateScene" && GameSession.IsShown( "CharacterCreateUI/Button_Create" ) );
		Assert.Equal( new[] { TUTORIAL }, account.Tutorials );
		Assert.False( Task<AiBattleTask>.Instance.autoBattle );
		Assert.False( GameSession.IsShown( "HUD_DungeonBattleMenuUI" ) );

		// The next login goes to the making of a character at once.
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "CharCreateScene" && GameSession.IsShown( "CharacterCreateUI/Button_Create" ) );
		Assert.False( GameSession.IsShown( "MessageBoxUI/Panel" ) );
		GameSession.ToLoginScreen();
	}
}
