using System.Collections;
using UnityEngine;

/// <summary>
/// The frame of the PvP scene. The round screen (PvPRoundInfoUI) shows each round's first two
/// fighters and counts down, and then hands the phase back here: Preview at the end of the first
/// round's introduction, NextMatch at the end of a later one; the fight then goes on until a
/// fighter falls. The fallen fighter leaves its side's list (PvPTask), and the next of that side
/// comes in for the next round; the side that runs out of fighters loses. The result goes to the
/// server, its banner shows, and the player goes back to the village.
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
	}

	void OnDestroy()
	{
		if( Instance == this )
			Instance = null;
	}

	void Start()
	{
		// The fighters of the match wait off until their round.
		foreach( DnPlayerActor actor in Task<PvPTask>.Instance.listMyActors )
			actor.gameObject.SetActive( false );
		foreach( DnPlayerActor actor in Task<PvPTask>.Instance.listEnemyActors )
			actor.gameObject.SetActive( false );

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

	static void RemoveFront( System.Collections.Generic.List<DnPlayerActor> list )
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

		PvPResultUI kResultUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.PvPResultUI ) as PvPResultUI;
		if( kResultUI != null )
			kResultUI.Set( eResult );

		yield return new WaitForSeconds( RESULT_WAIT_TIME );

		Task<PvPTask>.Instance.ClearMatch();
		Task<LoadingTask>.Instance.LoadScene( "VillageScene" );
	}
}
