using UnityEngine;

/// <summary>
/// The frame of the character creation scene: it opens the creation screen and, once the new
/// character's information has arrived, goes on to the village with it.
/// </summary>
public class DnCharCreateFrame : MonoBehaviour
{
	private int m_nCharacterCountAtStart;
	private bool m_bLeaving;

	void Awake()
	{
		DnMainFrame.sceneType = DnMainFrame.SceneType.createCharacter;
		// The panels of the scene before (the tutorial's, the village's) give way to this scene's.
		Singleton<UIMng>.Instance.LoadUI();
	}

	void Start()
	{
		m_nCharacterCountAtStart = Task<PlayerTask>.Instance.CreateCharacterCount;
		MonoSingleton<UIManager>.instance.OpenUI( UIList.CharacterCreateUI );
	}

	void Update()
	{
		if( m_bLeaving || Task<PlayerTask>.Instance.CreateCharacterCount <= m_nCharacterCountAtStart )
			return;
		if( Task<PlayerTask>.Instance.GetCurrentActorBaseNet() == null )
			return;
		m_bLeaving = true;
		Task<LoadingTask>.Instance.LoadScene( "VillageScene" );
	}

	void OnDestroy()
	{
		if( MonoSingleton<UIManager>.instance.IsActiveUI( UIList.CharacterCreateUI ) )
			MonoSingleton<UIManager>.instance.CloseUI( UIList.CharacterCreateUI );
	}
}
