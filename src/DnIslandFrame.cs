using System.Collections;
using UnityEngine;

/// <summary>
/// The frame of the sky island scene ("IslandScene"), where a nest dungeon's clear leads
/// (DungeonClearResultUI's "ISLAND"). The player's characters stand on the island; while its
/// camera animation runs (AniCam active) the HUD (UIManager's gauge root) is hidden and the back
/// key does nothing; then the HUD shows the strip of the player's characters
/// (Common_CharSelect_UI), whose pick is the character chosen (DnActor.s_CurSeletActor), and the
/// island's map view opens.
/// </summary>
public class DnIslandFrame : MonoBehaviour
{
	const float ANI_CAM_TIME = 2.0f;

	public static DnIslandFrame Instance;

	public GameObject AniCam;

	// The strip of the player's characters on the HUD.
	private GameObject m_goCharSelect;

	void Awake()
	{
		Instance = this;
		DnMainFrame.sceneType = DnMainFrame.SceneType.Island;

		if( AniCam == null )
		{
			AniCam = new GameObject( "AniCam" );
			AniCam.transform.parent = transform;
		}
	}

	void Start()
	{
		PlayerTask kPlayer = Task<PlayerTask>.Instance;
		foreach( DnActorBaseNet kCharacter in kPlayer.listCharacters )
		{
			DnActor kActor = kCharacter.MakeActor( EtActionBase.USE_ELENEMT.Village );
			if( kActor.UniqueID == kPlayer.CurrentCharacterUnique )
				kPlayer.ChangeLocalActor( kActor );
		}
		DnActor.s_CurSeletActor = DnActor.s_LocalActor;

		Singleton<UIMng>.Instance.LoadUI();
		StartCoroutine( co_AniCam() );
	}

	IEnumerator co_AniCam()
	{
		UIManager kUI = MonoSingleton<UIManager>.instance;
		AniCam.SetActive( true );
		kUI.gaugeRoot.SetActive( false );
		yield return new WaitForSeconds( ANI_CAM_TIME );

		AniCam.SetActive( false );
		kUI.gaugeRoot.SetActive( true );

		m_goCharSelect = kUI.AddChildCommonUI( CommonUIList.Common_CharSelect_UI, kUI.gaugeRoot.transform );
		if( m_goCharSelect != null )
		{
			Common_CharSelect_UI kSelect = m_goCharSelect.GetComponent<Common_CharSelect_UI>();
			kSelect.CharSelectCB = OnSelectCharacter;
			kSelect.LoadDragItem();
		}
		kUI.OpenUI( UIList.SkyIslandUI_MapView );
	}

	void OnSelectCharacter( DnActor kActor )
	{
		DnActor.s_CurSeletActor = kActor;
	}

	// The HUD and the screens outlive the scene: what the island put there goes with it.
	void OnDestroy()
	{
		if( Instance == this )
			Instance = null;

		UIManager kUI = MonoSingleton<UIManager>.instance;
		if( kUI == null )
			return;
		if( m_goCharSelect != null )
			Object.Destroy( m_goCharSelect );
		kUI.gaugeRoot.SetActive( true );
		kUI.CloseUI( UIList.SkyIslandUI_MapView );
	}
}
