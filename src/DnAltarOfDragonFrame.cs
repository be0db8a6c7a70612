using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The frame of the altar of the dragon's scene ("AltarOfDragonFrame" of "AltarOfDragonScene"): the
/// party that went in (AltarOfDragonTask.memberList) comes to the altar's map (an altarmap row), the
/// rivals are searched for as it comes in, and each stage is a fight of one own character against
/// one rival, both picked on AltarCharacterSelectUI: the stage's banner (AltarStageUI) counts down,
/// the two fight with their AI (Fsm/AltarAI, as in PvP), and the server hears who won (RequestAltarResult). A win opens the
/// stage's reward box, whose button (ClearResultBoxUI.AltarCB) goes on to the next stage; a fallen
/// character is picked no more. With the whole party fallen, or from the picker's close, the player
/// goes back to the village (Fsm/AltarOfDragon, DungeonTask.dungeonFSM).
/// </summary>
public class DnAltarOfDragonFrame : MonoBehaviour
{
	public const string ALTAR_SCENE = "AltarOfDragonScene";
	const float MAP_SIZE = 10f;
	// The rival's team: another than the player's (0).
	const int RIVAL_TEAM = 1;

	enum Step
	{
		Search,
		PickMine,
		PickRival,
		Banner,
		Fight,
		Result,
	}

	Step m_eStep = Step.Search;
	short m_nFindCount = -1;
	PlayMakerFSM m_kFsm;

	void Awake()
	{
		DnMainFrame.sceneType = DnMainFrame.SceneType.altarofdragon;
		MAAiReceiver.activeAllAI = true;
		Task<AiBattleTask>.Instance.autoBattle = false;

		m_kFsm = gameObject.AddComponent<PlayMakerFSM>();
		m_kFsm.fsmResource = "Fsm/AltarOfDragon";
		Task<DungeonTask>.Instance.dungeonFSM = m_kFsm;

		// The map: one of the altarmap rows, by their rates.
		EtTable kMaps = Singleton<DnTableMng>.Instance.GetTable( "altarmap" );
		THaltarmap kMap = null;
		if( kMaps != null )
		{
			List<THaltarmap> listMap = new List<THaltarmap>();
			foreach( ITableHeader header in kMaps.Values )
				listMap.Add( header as THaltarmap );
			kMap = SundriesFunc.GetRandomValue<THaltarmap, int>( listMap.ToArray(), listMap.ConvertAll( m => m._Rate ).ToArray() );
		}
		GameObject prefab = kMap != null ? Singleton<EtResMng>.Instance.Load<GameObject>( kMap._ObjectName ) : null;
		if( prefab != null )
			SundriesFunc.Instantiate( prefab ).transform.position = new Vector3( MAP_SIZE * 0.5f, 0f, 0f );
		DnHeightDivision kHeight = new DnHeightDivision();
		kHeight.Initialize( new Vector3( 0f, 0f, MAP_SIZE * 0.5f ), MAP_SIZE, MAP_SIZE, 1f, 0.3f );
		kHeight.GenerationCollisionHeightmap( 2 );

		// The party's actors, waiting off the map until they are picked.
		AltarOfDragonTask kAltar = Task<AltarOfDragonTask>.Instance;
		kAltar.myActorList.Clear();
		kAltar.SetMyActor( null );
		kAltar.SetEnermyActor( null );
		foreach( long nUnique in kAltar.memberList )
		{
			DnActorBaseNet kBase = nUnique != 0 ? Task<PlayerTask>.Instance.GetActorBaseNet( nUnique ) : null;
			if( kBase == null )
				continue;
			DnActor kActor = kBase.MakeActor( EtActionBase.USE_ELENEMT.Common );
			kActor.gameObject.SetActive( false );
			kAltar.myActorList.Add( kActor );
		}
		kAltar.RequestAltarAutoMatch();
		EtMessenger.AddListener( "SetInitStageBtn", OnResult );
	}

	void Start()
	{
		Singleton<UIMng>.Instance.LoadUI();
	}

	void OnDestroy()
	{
		EtMessenger.RemoveListener( "SetInitStageBtn", OnResult );
		// The picker, with the fighters' slots it made, goes with the altar.
		if( AltarCharacterSelectUI._IS_INSTANCED )
			Destroy( AltarCharacterSelectUI.Instance.gameObject );
		if( DnHeightDivision.Instance != null )
			DnHeightDivision.Instance.Dispose();
		// The fights' automatic battle ends with the altar.
		if( Task<AiBattleTask>.IsValid() )
			Task<AiBattleTask>.Instance.autoBattle = false;
	}

	void Update()
	{
		AltarOfDragonTask kAltar = Task<AltarOfDragonTask>.Instance;
		AltarCharacterSelectUI kPicker = AltarCharacterSelectUI.Instance;
		switch( m_eStep )
		{
		case Step.Search:
			if( kAltar.enemyActorList.Count > 0 )
			{
				m_eStep = Step.PickMine;
				kPicker.Open( AltarCharacterSelectUI.State.My );
				kPicker.GoVillageCB = GoVillage;
			}
			break;

		case Step.PickMine:
			if( kAltar.MyFightActor != null )
			{
				m_eStep = Step.PickRival;
				m_nFindCount = -1;
			}
			break;

		case Step.PickRival:
			// A new search shows its rivals.
			if( m_nFindCount != kAltar.CharacterFindCount )
			{
				m_nFindCount = kAltar.CharacterFindCount;
				kPicker.Set( AltarCharacterSelectUI.State.Enermy );
				kPicker.RefindCB = kAltar.RequestAltarAutoMatch;
			}
			if( kAltar.EnemyFightActor != null )
			{
				m_eStep = Step.Banner;
				kPicker.Close();
				StartCoroutine( co_Fight() );
			}
			break;

		case Step.Fight:
			bool bMyDie = kAltar.MyFightActor.State.IsDie();
			if( bMyDie || kAltar.EnemyFightActor.State.IsDie() )
			{
				m_eStep = Step.Result;
				kAltar.RequestAltarResult( !bMyDie );
			}
			break;
		}
	}

	// The stage's banner, then the fight of the two picked.
	IEnumerator co_Fight()
	{
		AltarOfDragonTask kAltar = Task<AltarOfDragonTask>.Instance;
		yield return StartCoroutine( AltarStageUI.Instance.co_Open() );
		AltarStageUI.Instance.Close();

		kAltar.EnemyFightActor.State.Team = RIVAL_TEAM;
		Put( kAltar.MyFightActor, kAltar.EnemyFightActor, new Vector3( MAP_SIZE * 0.5f - 1f, 0f, 0f ) );
		Put( kAltar.EnemyFightActor, kAltar.MyFightActor, new Vector3( MAP_SIZE * 0.5f + 1f, 0f, 0f ) );
		// The fight is the AI's: the automatic battle lets the player's own actor fight too.
		DnActor.s_LocalActor = kAltar.MyFightActor;
		Task<AiBattleTask>.Instance.autoBattle = true;
		m_eStep = Step.Fight;
	}

	// The fighter on the map, with its AI (Fsm/AltarAI) and the other for its target.
	static void Put( DnActor kActor, DnActor kTarget, Vector3 vPos )
	{
		kActor.gameObject.SetActive( true );
		kActor.trans.position = vPos;
		kActor.trans.forward = kTarget.trans.position - vPos;
		kActor.GetComponent<MAAiComponent>().target = kTarget;
		if( kActor.trans.Find( "AI" ) != null )
			return;
		GameObject goAI = new GameObject( "AI" );
		goAI.transform.parent = kActor.trans;
		goAI.transform.localPosition = Vector3.zero;
		goAI.AddComponent<PlayMakerFSM>().fsmResource = "Fsm/AltarAI";
	}

	// The server told the fight's end: a win's reward box, which goes on to the next stage.
	void OnResult()
	{
		if( m_eStep != Step.Result )
			return;

		AltarOfDragonTask kAltar = Task<AltarOfDragonTask>.Instance;
		if( kAltar.MyFightActor.State.IsDie() )
		{
			NextStage();
			return;
		}
		ClearResultBoxUI kBoxUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.ClearResultBoxUI ) as ClearResultBoxUI;
		kBoxUI.SetDropItemList( kAltar.ResultItems, 0 );
		kBoxUI.AltarCB = NextStage;
		kBoxUI.Open( false );
	}

	// The fighters leave the map; the next pick, a new search once every rival has fallen, or the
	// village once the whole party has.
	void NextStage()
	{
		AltarOfDragonTask kAltar = Task<AltarOfDragonTask>.Instance;
		Task<AiBattleTask>.Instance.autoBattle = false;
		kAltar.MyFightActor.gameObject.SetActive( false );
		kAltar.EnemyFightActor.gameObject.SetActive( false );
		kAltar.SetMyActor( null );
		kAltar.SetEnermyActor( null );

		if( kAltar.myActorList.TrueForAll( actor => actor.State.IsDie() ) )
		{
			GoVillage();
			return;
		}
		if( kAltar.enemyActorList.TrueForAll( actor => actor.State.IsDie() ) )
		{
			m_eStep = Step.Search;
			kAltar.enemyActorList.Clear();
			kAltar.RequestAltarAutoMatch();
			return;
		}
		m_eStep = Step.PickMine;
		AltarCharacterSelectUI.Instance.Open( AltarCharacterSelectUI.State.My );
	}

	void GoVillage()
	{
		AltarCharacterSelectUI.Instance.Close();
		m_kFsm.SendEvent( "VILLAGE" );
	}
}
