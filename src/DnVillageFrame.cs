using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The frame of the village scene ("VillageFrame"). It sets up the village's world (its places,
/// the PlayerPosition events, and its camera), makes the actors of the player's characters and
/// stands them on those places, makes the current one the player's, creates the scene's panels
/// from the ui table, logs in to the game server and holds the village state machine that
/// VillageTask drives.
/// </summary>
public class DnVillageFrame : MonoBehaviour
{
	const int PLAYER_POSITION_COUNT = 5;

	// Where the player's characters stand, in the order of PlayerTask.listCharacters.
	public static List<Vector3> lstPlayerPosition = new List<Vector3>();

	private GameObject m_goWorld;

	void Awake()
	{
		DnMainFrame.sceneType = DnMainFrame.SceneType.village;

		PlayMakerFSM fsm = gameObject.AddComponent<PlayMakerFSM>();
		fsm.fsmResource = "Fsm/Village";
		Task<VillageTask>.Instance.currentFSM = fsm;

		m_goWorld = SundriesFunc.Instantiate( Singleton<EtResMng>.Instance.Load<GameObject>( "World/Village" ) );
		lstPlayerPosition.Clear();
		for( int i = 1; i <= PLAYER_POSITION_COUNT; ++i )
		{
			DnEventObject kEvent = Singleton<DnStaticWorld>.Instance.eventMng.GetEventObject( DnEventObject.EventType.ObjectPosition, string.Format( "PlayerPosition{0:00}", i ) );
			if( kEvent != null )
				lstPlayerPosition.Add( kEvent.offset );
		}
	}

	void Start()
	{
		PlayerTask kPlayer = Task<PlayerTask>.Instance;
		for( int i = 0; i < kPlayer.listCharacters.Count; ++i )
		{
			DnActor kActor = kPlayer.listCharacters[i].MakeActor( EtActionBase.USE_ELENEMT.Village );
			if( i < lstPlayerPosition.Count )
				kActor.trans.localPosition = lstPlayerPosition[i];
			if( kActor.UniqueID == kPlayer.CurrentCharacterUnique )
				kPlayer.ChangeLocalActor( kActor );
		}

		Singleton<UIMng>.Instance.LoadUI();
		// The village is seen through the farm camera (the building menu stays open only under it).
		DnCamera.SetActive<DnFarmCamera>( DnCamera.ActiveCameraEffect.MovePosition );
		// The lobby menu shows only the buttons marked visible; every content of the menu is open.
		if( HUD_LobbyMenuUI._IS_INSTANCED )
			HUD_LobbyMenuUI.Instance.ForceActivateAllButtons( true );
		Task<VillageTask>.Instance.EnterVillage();

		// In the village the player is on the game server too: the socket to the address the
		// login named, logged in with the current character.
		PmNetworkManager kNetwork = Singleton<PmNetworkManager>.Instance;
		if( !kNetwork.IsConnected && kNetwork.AsyncConnectToServer() )
			kNetwork.LoginGameServer();
	}

	// The place of one of the player's characters.
	public static Vector3 GetActorPos( DnActor kActor )
	{
		int nIndex = Task<PlayerTask>.Instance.listCharacters.FindIndex( c => c.CharacterUnique == kActor.UniqueID );
		return nIndex >= 0 && nIndex < lstPlayerPosition.Count ? lstPlayerPosition[nIndex] : kActor.trans.localPosition;
	}
}
