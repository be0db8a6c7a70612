using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The frame of the PvP scene. It makes the actors of the match that PvPTask holds: the player's
/// fighters (PlayerTask's characters) on the left and the rival's (the characters the match reply
/// named) on the right, on a team of their own, each with the PvP AI (Fsm/PlayerPvPAI), and the
/// scene's panels (HUD_PvPUI, with a PvP_PartyObject for each fighter); it asks for both sides'
/// points (PVP_SYNC_POINT). The round screen (PvPRoundInfoUI) shows each round's first two
/// fighters and counts down, and then hands the phase back here: Preview at the end of the first
/// round's introduction, NextMatch at the end of a later one; the two fight each other until one
/// falls. The fallen fighter leaves its side's list (PvPTask), and the next of that side comes in
/// for the next round; the side that runs out of fighters loses. The result goes to the server,
/// its banner shows, then the rewards of the ranks (PvPRewardPopUI) with the player's points, and
/// once the player closes them the player goes back to the village.
/// </summary>
public class DnPvPFrame : MonoBehaviour
{
	public enum PvPPhase
	{
		Loading,	// a round's introduction is showing
		Preview,	// the first round's introduction has ended
		NextMatch,	// a later round's introduction has ended
		Fight,		// the fighters fight
		Result,		// the match is over
	}

	// The seconds the result banner shows before the village.
	const float RESULT_WAIT_TIME = 4f;
	// The rival's team, and how far from the middle each side stands.
	const int ENEMY_TEAM = 1;
	const float START_DISTANCE = 3f;

	public static DnPvPFrame Instance { get; private set; }

	public PvPPhase phase { get; private set; }

	int m_nRound = 1;
	int m_nMyWin = 0;
	int m_nEnemyWin = 0;

	void Awake()
	{
		Instance = this;
		DnMainFrame.sceneType = DnMainFrame.SceneType.pvp;
		phase = PvPPhase.Loading;

		PvPTask task = Task<PvPTask>.Instance;
		foreach( long nUnique in task.myFighterUniqueIDs )
		{
			DnActorBaseNet kBase = Task<PlayerTask>.Instance.GetActorBaseNet( nUnique );
			if( kBase != null )
				task.listMyActors.Add( MakeFighter( kBase, -1f ) );
		}
		foreach( DnActorBaseNet kBase in task.enemyActorBaseList )
			task.listEnemyActors.Add( MakeFighter( kBase, 1f ) );
	}

	// A fighter of the side (-1 left, the player's; 1 right, the rival's) at its side's place.
	static DnPlayerActor MakeFighter( DnActorBaseNet kBase, float fSide )
	{
		DnPlayerActor kActor = (DnPlayerActor)kBase.MakeActor( EtActionBase.USE_ELENEMT.Common );
		if( fSide > 0f )
			kActor.State.Team = ENEMY_TEAM;
		kActor.trans.position = new Vector3( fSide * START_DISTANCE, 0f, 0f );
		kActor.trans.forward = new Vector3( -fSide, 0f, 0f );

		GameObject goAI = new GameObject( "AI" );
		goAI.transform.parent = kActor.trans;
		goAI.transform.localPosition = Vector3.zero;
		goAI.AddComponent<PlayMakerFSM>().fsmResource = "Fsm/PlayerPvPAI";
		return kActor;
	}

	void OnDestroy()
	{
		if( Instance == this )
			Instance = null;
		// A match left before its end (a logout) leaves no round screen and no AI held off.
		MonoSingleton<UIManager>.instance.CloseUI( UIList.PvPRoundInfoUI );
		MAAiReceiver.activeAllAI = true;
	}

	void Start()
	{
		PvPTask task = Task<PvPTask>.Instance;
		Singleton<UIMng>.Instance.LoadUI();
		if( HUD_PvPUI.Instance != null )
		{
			foreach( PvP_PartyObject kParty in HUD_PvPUI.Instance.GetComponentsInChildren<PvP_PartyObject>( true ) )
			{
				bool bRight = kParty.name.StartsWith( "Right" );
				List<DnPlayerActor> list = bRight ? task.listEnemyActors : task.listMyActors;
				int nIndex = kParty.name[kParty.name.Length - 1] - '1';
				kParty.gameObject.SetActive( nIndex < list.Count );
				kParty.Init( bRight );
				if( nIndex < list.Count )
					kParty.SetActor( list[nIndex] );
			}
		}
		// The fighters of the match wait off until their round.
		foreach( DnPlayerActor actor in task.listMyActors )
			actor.gameObject.SetActive( false );
		foreach( DnPlayerActor actor in task.listEnemyActors )
			actor.gameObject.SetActive( false );
		if( task.listMyActors.Count == 0 || task.listEnemyActors.Count == 0 )
			return;
		task.RequestSyncPoint( Singleton<PmNetworkManager>.Instance.AccountUnique );
		task.RequestSyncPoint( task.enemyAccountUnique );

		PvPRoundInfoUI kRoundUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.PvPRoundInfoUI ) as PvPRoundInfoUI;
		if( kRoundUI != null )
			kRoundUI.Init( this );
	}

	public void SetPhase( PvPPhase ePhase )
	{
		phase = ePhase;
		switch( ePhase )
		{
		case PvPPhase.Preview:
		case PvPPhase.NextMatch:
			// The round's introduction is over: the fight begins.
			phase = PvPPhase.Fight;
			MAAiReceiver.activeAllAI = true;
			// The round's two fighters fight each other.
			PvPTask task = Task<PvPTask>.Instance;
			task.listMyActors[0].GetComponent<MAAiComponent>().target = task.listEnemyActors[0];
			task.listEnemyActors[0].GetComponent<MAAiComponent>().target = task.listMyActors[0];
			break;
		}
	}

	void Update()
	{
		if( phase != PvPPhase.Fight )
			return;

		PvPTask task = Task<PvPTask>.Instance;
		bool bMyDown = task.listMyActors.Count == 0 || task.listMyActors[0] == null || task.listMyActors[0].State.IsDie();
		bool bEnemyDown = task.listEnemyActors.Count == 0 || task.listEnemyActors[0] == null || task.listEnemyActors[0].State.IsDie();
		if( !bMyDown && !bEnemyDown )
			return;

		if( bMyDown )
		{
			++m_nEnemyWin;
			RemoveFront( task.listMyActors );
		}
		if( bEnemyDown )
		{
			++m_nMyWin;
			RemoveFront( task.listEnemyActors );
		}

		if( task.listMyActors.Count == 0 || task.listEnemyActors.Count == 0 )
		{
			ePVP_RESULT eResult = ePVP_RESULT.DRAW;
			if( task.listMyActors.Count > 0 )
				eResult = ePVP_RESULT.WIN;
			else if( task.listEnemyActors.Count > 0 )
				eResult = ePVP_RESULT.LOSE;
			StartCoroutine( co_Result( eResult ) );
			return;
		}

		// The next round.
		++m_nRound;
		phase = PvPPhase.Loading;
		MAAiReceiver.activeAllAI = false;
		if( PvPRoundInfoUI._IS_INSTANCED )
		{
			PvPRoundInfoUI.Instance.SetRoundInfo( m_nRound, string.Format( "{0} : {1}", m_nMyWin, m_nEnemyWin ) );
			PvPRoundInfoUI.Instance.NextMatch();
		}
	}

	static void RemoveFront( List<DnPlayerActor> list )
	{
		if( list.Count == 0 )
			return;
		if( list[0] != null )
			list[0].gameObject.SetActive( false );
		list.RemoveAt( 0 );
	}

	IEnumerator co_Result( ePVP_RESULT eResult )
	{
		phase = PvPPhase.Result;
		MAAiReceiver.activeAllAI = false;

		Task<PvPTask>.Instance.RequestPvPResult( eResult );
		if( HUD_PvPUI.Instance != null )
		{
			foreach( PvP_PartyObject kParty in HUD_PvPUI.Instance.GetComponentsInChildren<PvP_PartyObject>() )
				kParty.SetResult( kParty.name.StartsWith( "Right" ) ? eResult == ePVP_RESULT.LOSE : eResult == ePVP_RESULT.WIN );
		}

		MonoSingleton<UIManager>.instance.CloseUI( UIList.PvPRoundInfoUI );
		PvPResultUI kResultUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.PvPResultUI ) as PvPResultUI;
		if( kResultUI != null )
			kResultUI.Set( eResult );

		yield return new WaitForSeconds( RESULT_WAIT_TIME );

		// The rewards of the ranks beside the player's points, until the player closes them.
		DnResCharPvpResult kResult = Task<PvPTask>.Instance.LastResult;
		PvPRewardPopUI kRewardUI = kResult != null ? MonoSingleton<UIManager>.instance.OpenUI( UIList.PvPRewardPopUI ) as PvPRewardPopUI : null;
		if( kRewardUI != null )
		{
			kRewardUI.Init( string.Format( "{0:#,0}", kResult.m_nTotalPoint ) );
			while( MonoSingleton<UIManager>.instance.IsActiveUI( UIList.PvPRewardPopUI ) )
				yield return null;
		}

		Task<PvPTask>.Instance.ClearMatch();
		Task<LoadingTask>.Instance.LoadScene( "VillageScene" );
	}
}
