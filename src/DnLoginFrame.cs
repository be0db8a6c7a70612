using UnityEngine;

/// <summary>
/// The frame of the login scene: it holds the login state machine, which LoginTask drives
/// (LOGIN leads to the village, CHARCREATE to character creation), opens the login screen and
/// asks the server whether this client's version may play.
/// </summary>
public class DnLoginFrame : MonoBehaviour
{
	public static DnLoginFrame Instance;

	void Awake()
	{
		Instance = this;
		DnMainFrame.sceneType = DnMainFrame.SceneType.login;
		// The panels of the scene before (the village's, after a logout) give way to the login's.
		Singleton<UIMng>.Instance.LoadUI();

		// Back at the login the game-server session of an earlier login ends.
		if( Singleton<PmNetworkManager>.Instance.IsConnected )
			Singleton<PmNetworkManager>.Instance.Disconnect();

		PlayMakerFSM fsm = gameObject.AddComponent<PlayMakerFSM>();
		fsm.fsmResource = "Fsm/Login";
		Task<LoginTask>.Instance.currentFSM = fsm;
	}

	void Start()
	{
		New_LoginUI loginUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.New_LoginUI ) as New_LoginUI;
		loginUI.Set( New_LoginUI.eState.Login );
		Task<LoginTask>.Instance.ReqCheckVersion();
	}

	void OnDestroy()
	{
		if( Instance == this )
			Instance = null;
		if( MonoSingleton<UIManager>.instance.IsActiveUI( UIList.New_LoginUI ) )
			MonoSingleton<UIManager>.instance.CloseUI( UIList.New_LoginUI );
	}

	// A new account has no character yet. The intro movie would play here; there is no movie
	// player, so what follows it comes at once: the tutorial, unless the account has played it
	// (TutorialTask asks the server), and then the making of a character.
	public void StartIntroMovie()
	{
		Task<TutorialTask>.Instance.RequestTutorialList();
	}
}
