using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The frame of the dungeon's scene ("DungeonFrame" of "DungeonScene") and of the tutorial's
/// ("TutorialScene"), which is a dungeon of its own: the tutorial's dungeonset row. It holds the
/// scene's state machine (DungeonTask.dungeonFSM, Fsm/Dungeon; the tutorial's, Fsm/Tutorial, is
/// TutorialTask.currentFSM too), builds the run's dungeon (DnRandomDungeon.Build), brings the party
/// in at the first room's PlayerStart (the player's own characters of PartyTask's party, the current
/// one first, each with its AI, Fsm/PlayerAI; the tutorial's hero is a Warrior of the tutorial row's
/// _BalanceLV) and creates the scene's panels from the ui table. A stage of the dragon road
/// ("DragonRoadScene", Fsm/DragonRoad) is laid out from its dragonroadstage row
/// (DnRandomDungeon.BuildRoad, DragonRoadTask's stage) and shows its banner once cleared.
///
/// Every frame it keeps the pieces near the player on, tells the state machine CLEAR once every
/// monster has fallen (the dungeon is cleared, and the gate opens) and GATE once the player stands
/// at the gate, and opens the revival screen when the whole party has fallen.
/// </summary>
public class DnDungeonFrame : MonoBehaviour
{
	public const string TUTORIAL_SCENE = "TutorialScene";
	public const string ROAD_SCENE = "DragonRoadScene";
	// The dragon road's banner of a cleared stage.
	const int STAGE_CLEAR = 150001;
	// How far apart the party stands as it comes in.
	const float PARTY_SPREAD = 1.5f;

	bool m_bTutorial;
	bool m_bRoad;
	bool m_bClear;
	bool m_bGate;
	bool m_bPartyDown;
	PlayMakerFSM m_kFsm;
	List<DnActor> m_listParty = new List<DnActor>();

	void Awake()
	{
		m_bTutorial = Application.loadedLevelName == TUTORIAL_SCENE;
		m_bRoad = Application.loadedLevelName == ROAD_SCENE;
		DnMainFrame.sceneType = m_bTutorial ? DnMainFrame.SceneType.tutorial : m_bRoad ? DnMainFrame.SceneType.dragonroad : DnMainFrame.SceneType.dungeon;
		MAAiReceiver.activeAllAI = true;

		DungeonTask kDungeonTask = Task<DungeonTask>.Instance;
		m_kFsm = gameObject.AddComponent<PlayMakerFSM>();
		m_kFsm.fsmResource = m_bTutorial ? "Fsm/Tutorial" : m_bRoad ? "Fsm/DragonRoad" : "Fsm/Dungeon";
		kDungeonTask.dungeonFSM = m_kFsm;
		if( m_bTutorial )
		{
			Task<TutorialTask>.Instance.currentFSM = m_kFsm;
			kDungeonTask.DungeonTableID = TutorialTask.GetTutorialDungeonID();
		}

		// A stage of the dragon road (its own scene) fights on by itself: the ui table shows it no
		// panels.
		if( m_bRoad )
		{
			Singleton<DnRandomDungeon>.Instance.BuildRoad( Singleton<DnTableMng>.Instance.GetItem<THdragonroadstage>( Task<DragonRoadTask>.Instance.CurrentStageTableID, false ), kDungeonTask.RandomSeed );
			Task<AiBattleTask>.Instance.autoBattle = true;
		}
		else
			Singleton<DnRandomDungeon>.Instance.Build( kDungeonTask.DungeonTableID, kDungeonTask.RandomSeed, m_bTutorial );
		MakeParty();
	}

	void Start()
	{
		Singleton<UIMng>.Instance.LoadUI();
		// The boss's gauge is made ready with the first run: shown once, its Start hides it, so
		// that the first boss the party hits shows it.
		if( !HUD_BossMonsterGaugeUI._IS_INSTANCED && HUD_BossMonsterGaugeUI.Instance != null )
			HUD_BossMonsterGaugeUI.Instance.gameObject.SetActive( true );
		if( DnActor.s_LocalActor != null && HUD_TargetPlayerEnergeUI.Instance != null )
			HUD_TargetPlayerEnergeUI.Instance.Init( DnActor.s_LocalActor );
		// The banner that names the stage hides itself: it is shown without going on the stack of
		// screens, which would show it again when a screen over it closes.
		UIManager kManager = MonoSingleton<UIManager>.instance;
		// The last run's result screen goes: this run's is made anew from its view, whose tweens
		// play as it opens (RightTop's starts the party rows' bars).
		kManager.StackClearAndDestoryUI( UIList.DungeonClearResultUI );
		if( !m_bTutorial && kManager.Load( UIList.DungeonEnterAlarmUI.ToString() ) )
			kManager.GetUIComponent<DungeonEnterAlarmUI>( UIList.DungeonEnterAlarmUI ).Open();
	}

	void OnDestroy()
	{
		Singleton<DnRandomDungeon>.Instance.Uninitialize();
		// The boss's gauge (beside the screens, which outlive the scene) goes with its boss.
		if( HUD_BossMonsterGaugeUI._IS_INSTANCED )
			HUD_BossMonsterGaugeUI.Instance.gameObject.SetActive( false );
		// The tutorial's (and the road's) forced automatic battle ends with it.
		if( ( m_bTutorial || m_bRoad ) && Task<AiBattleTask>.IsValid() )
			Task<AiBattleTask>.Instance.autoBattle = false;
	}

	// The party's actors at the first room's PlayerStart; the first is the one the player plays.
	void MakeParty()
	{
		Vector3 vStart = Vector3.zero;
		foreach( DnEventMng kEventMng in Object.FindObjectsOfType<DnEventMng>() )
		{
			DnEventObject kStart = kEventMng.GetEventObject( DnEventObject.EventType.ObjectPosition, "PlayerStart" );
			if( kStart != null )
				vStart = kStart.offset;
		}

		PlayerTask kPlayer = Task<PlayerTask>.Instance;
		if( m_bTutorial )
		{
			THdungeonset kTutorial = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( Task<DungeonTask>.Instance.DungeonTableID, false );
			DnActor kHero = DnActor.Create<DnLocalPlayerActor, DnPlayerState>( (int)DnActorState.ActorType.Warrior, EtActionBase.USE_ELENEMT.Common );
			kHero.State.ClassID = (int)DnActorState.ActorType.Warrior;
			kHero.State.Level = kTutorial != null ? Mathf.Max( kTutorial._BalanceLV, 1 ) : 1;
			kHero.UniqueID = DnActor.s_nUniqueCount++;
			kHero.Regist();
			kHero.gameObject.AddComponent<MAAiComponent>();
			kHero.gameObject.AddComponent<MAAiReceiver>();
			kHero.Initialize();
			m_listParty.Add( kHero );
		}
		else
		{
			DnActorBaseNet kCurrent = kPlayer.GetCurrentActorBaseNet();
			if( kCurrent != null )
				m_listParty.Add( kCurrent.MakeActor( EtActionBase.USE_ELENEMT.Common ) );
			foreach( PartyTask.PartyMemberInfo info in Task<PartyTask>.Instance.GetTotalPartyMemberInfoList() )
			{
				DnActorBaseNet kBase = kPlayer.GetActorBaseNet( info.mCharacterUnique );
				if( kBase == null )
					continue;
				info.mActor = kBase == kCurrent ? m_listParty[0] : kBase.MakeActor( EtActionBase.USE_ELENEMT.Common );
				if( !m_listParty.Contains( info.mActor ) )
					m_listParty.Add( info.mActor );
			}
		}

		for( int i = 0; i < m_listParty.Count; ++i )
		{
			DnActor kActor = m_listParty[i];
			kActor.trans.position = vStart + new Vector3( 0f, 0f, ( i % 2 == 0 ? 1f : -1f ) * ( ( i + 1 ) / 2 ) * PARTY_SPREAD );
			kActor.trans.forward = Vector3.right;

			GameObject goAI = new GameObject( "AI" );
			goAI.transform.parent = kActor.trans;
			goAI.transform.localPosition = Vector3.zero;
			goAI.AddComponent<PlayMakerFSM>().fsmResource = "Fsm/PlayerAI";
		}

		if( m_listParty.Count > 0 )
		{
			if( m_bTutorial )
				DnActor.s_LocalActor = m_listParty[0];
			else
				kPlayer.ChangeLocalActor( m_listParty[0] );
			DnActor.s_LocalActorBackup = DnActor.s_LocalActor;
		}
	}

	void Update()
	{
		DnRandomDungeon kDungeon = Singleton<DnRandomDungeon>.Instance;
		kDungeon.Process();

		if( !m_bClear && kDungeon.GetTroopList().Count > 0 && kDungeon.IsAllMonsterDie() )
		{
			m_bClear = true;
			kDungeon.IsDungeonClear = true;
			m_kFsm.SendEvent( "CLEAR" );
			// The road's stage is cleared: its banner, at whose end the stage ends (DungeonClearUI).
			DungeonClearUI kBanner = m_bRoad ? MonoSingleton<UIManager>.instance.OpenUI( UIList.DungeonClear_UI ) as DungeonClearUI : null;
			if( kBanner != null )
				kBanner.Init( Singleton<UIStringMng>.Instance.GetString( STAGE_CLEAR ), Color.white, 2f );
		}

		if( m_bClear && !m_bGate && DnActor.s_LocalActor != null && kDungeon.IsAtGate( DnActor.s_LocalActor.trans.position ) )
		{
			m_bGate = true;
			m_kFsm.SendEvent( "GATE" );
		}

		bool bPartyDown = m_listParty.Count > 0 && m_listParty.TrueForAll( actor => actor == null || actor.State.IsDie() );
		if( bPartyDown && !m_bPartyDown && !m_bGate )
			MonoSingleton<UIManager>.instance.OpenUI( UIList.Revival_UI_Item );
		m_bPartyDown = bPartyDown;
	}
}
