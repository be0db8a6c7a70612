/*
 * One character card in a list. SetInfo fills in the level, class and experience bar from the
 * player-level table, and on its first call creates a pooled selection effect that Update pins to
 * the actor's Bip001 bone while it is visible. OnSelectItem toggles the highlight, broadcasts the
 * selected character and plays select or return animations, which differ for the local actor. The
 * buttons send a change-current-character request or open the character info window. The effect is
 * destroyed whenever the card is disabled.
 */
using UnityEngine;

public class CharacterSlotItem : MonoBehaviour
{
	private UILabel		labelLevel;
	private UILabel		labelClass;
	private UILabel		labelProgress;
	private UISprite	spriteSkill;
	private UISlider	sliderExp;

	private GameObject	selectRoot;

	private GameObject	mgoSelectEffect;

	public DnActorBaseNet	currentActor;

	/// <summary>
	/// Actor bone found in SetInfo. It is null when the actor is not in the scene list or is not a
	/// DnPlayerActor.
	/// </summary>
	private Transform	actorBip;

	void Awake()
	{
		labelLevel = gameObject.GetComponentInChildren< UILabel >( "Level" );
		labelClass = gameObject.GetComponentInChildren< UILabel >( "job" );
		labelProgress = gameObject.GetComponentInChildren< UILabel >( "ExpLabel" );
		spriteSkill = gameObject.GetComponentInChildren< UISprite >( "SkillIcon" );
		sliderExp = gameObject.GetComponentInChildren< UISlider >( "Exp_Progress" );
		selectRoot = gameObject.FindChildObject( "Select" );
	}

	// Use this for initialization
	void Start ()
	{
		// The selection root starts hidden.
		selectRoot.SetActiveRecursively( false );
	}

	void Update()
	{
		if ( mgoSelectEffect == null || actorBip == null )
			return;		
		
		// While shown, the effect follows the bone every frame.
		if ( mgoSelectEffect.active )
		{
			Vector3 bipPos = actorBip.transform.position;
			mgoSelectEffect.transform.position = bipPos;
		}
	}

	void OnDisable()
	{
		DestroySelectCharEffect();
	}



	public void SetInfo( DnActorBaseNet actorInfo )
	{
		currentActor = actorInfo;

		// level
		labelLevel.text = string.Format( "Lv.{0}", actorInfo.Level );

		// job
		labelClass.text = DnGameAttribute.ActorType2String( ( DnActorState.ActorType )actorInfo.ClassID );

		// experience
		EtTable		playerLevelTable = Singleton<DnTableMng>.Instance.GetTable( "playerlevel" );
		int levelID = DnPlayerState.GetPlayerLevelID( ( DnActorState.ActorType )actorInfo.ClassID );
		int currentExp = 0;
		int nextExp = 0;

		// Table rows are keyed by levelID + level - 1 for the current level's threshold and
		// levelID + level for the next. For example, levelID 1000 at level 5 reads rows 1004 and
		// 1005.
		THplayerlevel levelTable = playerLevelTable.GetItem< THplayerlevel >( levelID + actorInfo.Level - 1, false );
		if ( levelTable != null )
			currentExp = levelTable._Experience;

		levelTable = playerLevelTable.GetItem< THplayerlevel >( levelID + actorInfo.Level, false );
		if ( levelTable != null )
			nextExp = levelTable._Experience;

		// Share of the way from this level's threshold to the next: thresholds 100 and 300 with
		// 200 EXP give 0.5, shown as 50%. A missing row leaves its threshold at 0; with no higher
		// next threshold, as at the top level, the share is 0, as in DnPlayerState.GetExpRate.
		float progress = ( nextExp > currentExp ) ? 1f / ( nextExp - currentExp ) * ( actorInfo.EXP - currentExp ) : 0f;
		sliderExp.sliderValue =  progress;

		// The percent is truncated, so 0.999 shows as 99%.
		labelProgress.text = string.Format( "{0}%", ( int )( progress * 100f ) );


		// The effect and the bone are resolved only once per component. Later SetInfo calls keep
		// the first actor's bone until the effect is destroyed.
		if ( null == mgoSelectEffect )
		{
			GameObject		goPrefab = Singleton<EtResMng>.Instance.Load< GameObject >( "Particle@/Common/village_select_pc/village_select_pc_effect01_prefab", false );

			mgoSelectEffect = Singleton<ObjectPoolMng>.Instance.Instantiate( goPrefab );
			DnActor actor = CSmartList< DnActor >.FindFromUniqueID(  currentActor.CharacterUnique ) as DnPlayerActor;
			actorBip = ( actor != null ) ? actor.gameObject.GetComponentInChildren< Transform >( "Bip001" ) : null;
			// The effect stays hidden until SetSelected shows it.
			NGUITools.SetActive( mgoSelectEffect, false );
			mgoSelectEffect.transform.localScale = Vector3.one;
		}
	}


	void OnSelectItem( bool bChecked )
	{
		SetSelected( bChecked );

		if ( bChecked )
		{
			// The broadcast is sent only on selection, with the card's actor info.
			EtMessenger< object >.Broadcast( "SelectFarmGridItem", currentActor, MessengerMode.DONT_REQUIRE_LISTENER );
		}

		DnPlayerActor actor = CSmartList< DnActor >.FindFromUniqueID(  currentActor.CharacterUnique ) as DnPlayerActor;

		if ( actor != null )
		{
			if ( bChecked )
			{
				// The local actor plays village idle or stand animations. Other actors play the
				// rest-slot select or back animations.
				if ( DnActor.s_LocalActor == actor )
					actor.CmdAction( "Idle1", 0, 6f, 0f, true );
				else
					actor.CmdAction( string.Format( "Rest_{0}_Select", actor.GetRestSlotString() ), 0, 6f, 0f, true );
			}
			else if ( !bChecked )
			{
				if ( DnActor.s_LocalActor == actor )
					actor.CmdAction( "Stand_Village", 0, 6f, 0f, true );
				else
					actor.CmdAction( string.Format( "Rest_{0}_Back", actor.GetRestSlotString() ), 0, 6f, 0f, true );
			}
		}
	}


	void SetSelected( bool select )
	{
		// The skill icon is hidden while the card is selected, and the effect is shown instead.
		spriteSkill.enabled = !select;
		NGUITools.SetActive( mgoSelectEffect, select );
	}


	void OnButtonChange()
	{
		// Asks the server to make this card's character the current one.
		DnReqCharChangeCurrentChar		req = new DnReqCharChangeCurrentChar();
		req.m_nChangeCharacterUnique = currentActor.CharacterUnique;

		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR, req );
	}


	void OnButtonDetail()
	{
		// Opens the info window only when the actor exists in the scene.
		DnPlayerActor actor = CSmartList< DnActor >.FindFromUniqueID(  currentActor.CharacterUnique ) as DnPlayerActor;

		if ( actor != null )
		{
			CharacterUI.Instance.Open( CharacterUI.Type._CharacterInfo, actor, true, true, true );
		}
	}

	void DestroySelectCharEffect()
	{
		if ( mgoSelectEffect == null )
			return;

		// Detached before destruction, so the object is not taken down through a parent.
		mgoSelectEffect.transform.parent = null;

		if ( null != mgoSelectEffect )
		{
			GameObject.Destroy( mgoSelectEffect );
		}
	}
}
