using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character or monster in the world. Actors are known by their unique ID, through which
/// packets relayed by the server reach them.
///
/// An actor is a GameObject with the actor components: this one (DnPlayerActor, DnMonsterActor...),
/// its state (DnActorState), its actions (DnActionBase), its movement (MAMovement), animation
/// (MAAnimation), skills (MASkillUser) and body (MAPartsBody, what it wears), and its model: a copy of
/// the object the actor table names (THactor._ObjectName), a blank placeholder when there is none.
/// The commands (Cmd*) are what a player or the AI makes the actor do.
/// </summary>
public class DnActor : MonoBehaviour, IDnNetMsg
{
	// The space an actor takes: a sphere around its hit position.
	public class OctreeSphere
	{
		public Vector3 vCenter;
		public float fRadius;
	}

	// The actor the player controls, the one kept while another stands in for it (a result screen
	// puts it back), and the one picked in a character list.
	public static DnActor s_LocalActor;
	public static DnActor s_LocalActorBackup;
	public static DnActor s_CurSeletActor;
	// The next unique ID for an actor that the server does not name (previews).
	public static long s_nUniqueCount = 1;

	private static List<DnActor> s_listActor = new List<DnActor>();

	public const string DEFAULT_ACTION = "Stand";
	private const float DEFAULT_UNIT_SIZE = 0.5f;
	public const int RUNE_SLOT_COUNT = 10;
	private const int MONSTER_TEAM = 1;

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	[HideInInspector]
	public Transform trans;

	public string CharNickName = string.Empty;
	// Whether the AI may use the skills of the slots by itself (for the player's actor).
	public bool AutoSkill = true;
	// The actors that have this one as their AI target.
	public List<DnActor> targetedList = new List<DnActor>();
	// The rune slots, opened or not and the rune in each.
	public List<DnRuneNet> m_lstRune = new List<DnRuneNet>();

	private long m_nUniqueID;
	private bool m_bRegist;
	protected Vector3 m_vHitOffset = Vector3.zero;
	protected float m_fUnitSize = DEFAULT_UNIT_SIZE;
	protected GameObject m_goModel;

	public long UniqueID
	{
		get { return m_nUniqueID; }
		set
		{
			if( m_bRegist && CSmartList<DnActor>.FindFromUniqueID( m_nUniqueID ) == this )
				CSmartList<DnActor>.Remove( m_nUniqueID );
			m_nUniqueID = value;
			if( m_bRegist )
				CSmartList<DnActor>.Add( m_nUniqueID, this );
		}
	}

	public DnActorState State { get; private set; }
	public DnActionBase Action { get; private set; }
	public MAAnimation Animation { get; private set; }
	public MAMovement Movement { get; private set; }
	public MASkillUser SkillUser { get; private set; }
	public MAPartsBody PartsBody { get; private set; }

	public DnWeapon Weapon
	{
		get { return PartsBody != null ? PartsBody.GetWeapon() : null; }
	}

	// Where hits aim at: the actor's position raised by the hit offset of its table.
	public Vector3 HitPosition
	{
		get { return trans.position + trans.rotation * m_vHitOffset; }
	}

	// The fighting power of the actor as the screens show it: its attack, defence and critical,
	// and a tenth of its hit points and mana.
	public int BattlePoint
	{
		get
		{
			if( State == null )
				return 0;
			return State.GetMeanDamage() + State.defence + State.critical + ( State.MaxHP + State.MaxMP ) / 10;
		}
	}

	#region class
	public static void InitializeClass()
	{
		s_listActor.Clear();
		s_LocalActor = null;
		s_LocalActorBackup = null;
		s_CurSeletActor = null;
		s_nUniqueCount = 1;
	}

	// Drops the actors that have been destroyed since the last frame.
	public static void ProcessClass()
	{
		s_listActor.RemoveAll( actor => actor == null );
	}

	// The actors within fDistance of vPos; bIncludeInactive takes in those not shown in the world.
	public static List<DnActor> ScanActor( Vector3 vPos, float fDistance, bool bIncludeInactive )
	{
		List<DnActor> list = new List<DnActor>();
		float fSqrDistance = fDistance * fDistance;
		foreach( DnActor actor in s_listActor )
		{
			if( actor == null )
				continue;
			if( !bIncludeInactive && !actor.gameObject.activeInHierarchy )
				continue;
			if( ( actor.trans.position - vPos ).sqrMagnitude > fSqrDistance )
				continue;
			list.Add( actor );
		}
		return list;
	}

	// A player actor of the actor table row nActorID (the player classes are rows 1 to 4).
	public static DnActor CreateActor( int nActorID, EtActionBase.USE_ELENEMT eUseElement )
	{
		DnPlayerActor actor = Create<DnPlayerActor, DnPlayerState>( nActorID, eUseElement );
		actor.State.ClassID = nActorID;
		return actor;
	}

	// A monster of the "monster" table row nMonsterID, at the level and grade given.
	public static DnActor CreateMonsterActor( int nMonsterID, EtActionBase.USE_ELENEMT eUseElement, int nLevel, DnMonsterState.Grade eGrade )
	{
		THmonster kMonster = Singleton<DnTableMng>.Instance.GetItem<THmonster>( nMonsterID, false );
		int nActorID = kMonster != null ? kMonster._ActorTableID : 0;
		DnMonsterActor actor = Create<DnMonsterActor, DnMonsterState>( nActorID, eUseElement );
		DnMonsterState kState = (DnMonsterState)actor.State;
		kState.ClassID = nMonsterID;
		kState.Level = nLevel;
		kState.grade = eGrade;
		actor.gameObject.AddComponent<MAAiComponent>();
		actor.gameObject.AddComponent<MAAiReceiver>();
		if( kMonster != null && kMonster._WeaponTableID != 0 )
		{
			DnWeapon kWeapon = DnItem.Create( kMonster._WeaponTableID ) as DnWeapon;
			if( kWeapon != null )
				actor.PartsBody.EquipFromItem( kWeapon, false );
		}
		return actor;
	}

	// Builds an actor of type T from its row of the actor table: the GameObject, the components and
	// the model.
	internal static T Create<T, S>( int nActorID, EtActionBase.USE_ELENEMT eUseElement ) where T : DnActor where S : DnActorState
	{
		THactor kTable = Singleton<DnTableMng>.Instance.GetItem<THactor>( nActorID, false );
		GameObject go = new GameObject( kTable != null && !string.IsNullOrEmpty( kTable._ObjectName ) ? System.IO.Path.GetFileName( kTable._ObjectName ) : typeof(T).Name );
		go.AddComponent<S>();
		go.AddComponent<DnActionBase>();
		go.AddComponent<MAAnimation>();
		go.AddComponent<MAMovement>();
		go.AddComponent<MASkillUser>();
		go.AddComponent<MAPartsBody>();
		// The body that a pointer ray finds (InvenDragDrop equips an item dropped on the player).
		go.AddComponent<CharacterController>();
		T actor = go.AddComponent<T>();
		actor.Setup( kTable, eUseElement );
		return actor;
	}

	private void Setup( THactor kTable, EtActionBase.USE_ELENEMT eUseElement )
	{
		string szModel = kTable != null ? kTable._ObjectName : string.Empty;
		GameObject goPrefab = !string.IsNullOrEmpty( szModel ) ? Singleton<EtResMng>.Instance.Load<GameObject>( szModel ) : null;
		m_goModel = goPrefab != null ? SundriesFunc.Instantiate( goPrefab ) : new GameObject( "Model" );
		m_goModel.transform.parent = trans;
		m_goModel.transform.localPosition = Vector3.zero;
		m_goModel.transform.localRotation = Quaternion.identity;
		// The root bone of the model, which effects follow.
		if( SundriesFunc.FindChildObject( m_goModel, "Bip001" ) == null )
		{
			GameObject goBone = new GameObject( "Bip001" );
			goBone.transform.parent = m_goModel.transform;
			goBone.transform.localPosition = Vector3.zero;
		}

		if( kTable != null )
		{
			m_vHitOffset = ParseVector( kTable._HitOffset );
			if( kTable._UnitSize > 0f )
				m_fUnitSize = kTable._UnitSize;
			State.Team = kTable._Team;
		}
		else
		{
			// Without the table, the monsters fight on a team of their own.
			State.Team = State is DnMonsterState ? MONSTER_TEAM : 0;
		}
		Action.LoadAction( kTable != null ? kTable._ActionName : string.Empty, eUseElement, DEFAULT_ACTION );
		Animation.SetModel( m_goModel );
	}

	// "x;y;z" (or with commas) as a vector; zero when it does not read.
	private static Vector3 ParseVector( string szValue )
	{
		if( string.IsNullOrEmpty( szValue ) )
			return Vector3.zero;
		string[] parts = szValue.Split( ';', ',' );
		float[] values = new float[3];
		for( int i = 0; i < 3 && i < parts.Length; ++i )
			float.TryParse( parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out values[i] );
		return new Vector3( values[0], values[1], values[2] );
	}
	#endregion

	protected virtual void Awake()
	{
		trans = transform;
		NetMsgOperator = new DnNetMsgOperator( this );
		State = GetComponent<DnActorState>();
		Action = GetComponent<DnActionBase>();
		Animation = GetComponent<MAAnimation>();
		Movement = GetComponent<MAMovement>();
		SkillUser = GetComponent<MASkillUser>();
		PartsBody = GetComponent<MAPartsBody>();
		for( int i = 0; i < RUNE_SLOT_COUNT; ++i )
			m_lstRune.Add( new DnRuneNet() );
		s_listActor.Add( this );
	}

	protected virtual void OnEnable()
	{
		if( Action != null )
			Action.InsertSignalReceiver( OnSignal );
	}

	protected virtual void OnDisable()
	{
		if( Action != null )
			Action.RemoveSignalReceiver( OnSignal );
	}

	// The signals of the actor's own actions: its attacks land (Hit on a fan before it, HitSphere on
	// spheres around it; props too), shoot (Projectile), put state effects on it (StateEffect: the
	// stateresult row PropertyID for EndType seconds), end its skill early (Skill, not Start), push it
	// on (InputMove, while the ground lets it) and sound (Sound). The camera's signals are plain holders of their values: there is no
	// camera to shake.
	private void OnSignal( EtActionSignal signal, float fSignalStartTime, float fSignalEndTime, int nSignalArrayIndex )
	{
		switch( signal.SignalName )
		{
		case "Hit":
			{
				HitSignal kHit = signal.GetSignalStructure<HitSignal>();
				if( kHit == null )
					break;
				Vector3 vCenter = trans.position + trans.rotation * kHit.Offset;
				Vector3 vDirection = kHit.HitLookDirection == 1 ? trans.forward : Vector3.zero;
				MGHitObject.HitResult kResult = new MGHitObject.HitResult( this, this, signal, vCenter, vDirection, 0f );
				foreach( DnActor actor in MGHitObject.CalcHitObject<DnActor>( vCenter, trans.forward, kHit.MinDistance, kHit.MaxDistance, kHit.MinHeight, kHit.MaxHeight, kHit.CenterAngle, kHit.Angle ) )
				{
					if( actor != this )
						actor.OnDamage( kResult, kHit.CheckParty, nSignalArrayIndex );
				}
				foreach( DnProp prop in MGHitObject.CalcHitObject<DnProp>( vCenter, trans.forward, kHit.MinDistance, kHit.MaxDistance, kHit.MinHeight, kHit.MaxHeight, kHit.CenterAngle, kHit.Angle ) )
					prop.OnDamage( kResult );
			}
			break;
		case "HitSphere":
			{
				HitSphereSignal kHit = signal.GetSignalStructure<HitSphereSignal>();
				if( kHit == null || kHit.NoAttack )
					break;
				Vector3 vDirection = kHit.HitLookDirection == 1 ? trans.forward : Vector3.zero;
				List<DnActor> listHit = new List<DnActor>();
				for( int i = 0; i < kHit.SphereCount && i < kHit.Radius.Length && i < kHit.Offset.Length; ++i )
				{
					Vector3 vCenter = trans.position + trans.rotation * kHit.Offset[i];
					MGHitObject.HitResult kResult = new MGHitObject.HitResult( this, this, signal, vCenter, vDirection, 0f );
					foreach( DnActor actor in MGHitObject.CalcHitObject<DnActor>( vCenter, kHit.Radius[i] ) )
					{
						if( actor != this && !listHit.Contains( actor ) && actor.OnDamage( kResult, kHit.CheckParty, nSignalArrayIndex ) )
							listHit.Add( actor );
					}
					foreach( DnProp prop in MGHitObject.CalcHitObject<DnProp>( vCenter, kHit.Radius[i] ) )
						prop.OnDamage( kResult );
				}
			}
			break;
		case "Projectile":
			{
				ProjectileSignal kShot = signal.GetSignalStructure<ProjectileSignal>();
				if( kShot == null || Random.Range( 0, 100 ) >= kShot.Percent )
					break;
				GameObject goProjectile = kShot.ScriptName as GameObject;
				if( goProjectile == null )
					goProjectile = kShot.LoadedObjectName;
				Vector3 vDirection = kShot.Direction.sqrMagnitude > 0f ? trans.rotation * kShot.Direction : trans.forward;
				DnProjectile kProjectile = DnProjectile.Create( this, goProjectile, trans.position + trans.rotation * kShot.Offset, vDirection, kShot.Scale.sqrMagnitude > 0f ? kShot.Scale : Vector3.one );
				kProjectile.SetScriptParam( kShot.ScriptParamCount, kShot.ParamInteger, kShot.ParamFloat, kShot.LoadedObjectName );
				kProjectile.CheckProp = kShot.CheckProp;
				kProjectile.ChangeAction = kShot.ChangeAction;
				kProjectile.gameObject.SendMessage( "InitializeProjectile", SendMessageOptions.DontRequireReceiver );
			}
			break;
		case "StateEffect":
			{
				StateEffectSignal kEffect = signal.GetSignalStructure<StateEffectSignal>();
				THstateresult kResult = kEffect != null ? Singleton<DnTableMng>.Instance.GetItem<THstateresult>( kEffect.PropertyID, false ) : null;
				if( kResult != null && State != null )
					State.AddStateEffect( kResult, kEffect.EndType );
			}
			break;
		case "Skill":
			{
				// The end of a skill (Start false) frees the actor before its action is over.
				SkillSignal kSkill = signal.GetSignalStructure<SkillSignal>();
				if( kSkill != null && !kSkill.Start && SkillUser != null )
					SkillUser.EndSkill();
			}
			break;
		case "InputMove":
			{
				InputMoveSignal kMove = signal.GetSignalStructure<InputMoveSignal>();
				if( kMove == null )
					break;
				Vector3 vNext = trans.position + trans.forward * kMove.MoveSpeed * Time.deltaTime;
				if( DnHeightDivision.Instance == null || DnHeightDivision.Instance.GetAttribute( vNext ) == 0 )
					trans.position = vNext;
			}
			break;
		case "Sound":
			{
				SoundSignal kSound = signal.GetSignalStructure<SoundSignal>();
				if( kSound != null && kSound.Name != null && Random.Range( 0, 100 ) < kSound.Prob )
					Singleton<EtSoundMng>.Instance.PlaySound( kSound.Name, trans.position + trans.rotation * kSound.Offset, kSound.Volume );
			}
			break;
		}
	}

	// Stands the fallen actor up again with full hit points and mana.
	public void Revive()
	{
		if( State == null )
			return;
		State.Revive();
		if( Action != null )
			Action.SetAction( DEFAULT_ACTION, 0f, 0f, false );
	}

	protected virtual void OnDestroy()
	{
		s_listActor.Remove( this );
		if( m_bRegist && CSmartList<DnActor>.FindFromUniqueID( m_nUniqueID ) == this )
			CSmartList<DnActor>.Remove( m_nUniqueID );
		foreach( DnActor actor in targetedList.ToArray() )
		{
			if( actor == null )
				continue;
			MAAiComponent ai = actor.GetComponent<MAAiComponent>();
			if( ai != null && ai.target == this )
				ai.target = null;
		}
		if( s_LocalActor == this )
			s_LocalActor = null;
		if( s_CurSeletActor == this )
			s_CurSeletActor = null;
	}

	// Puts the actor in the list of actors by unique ID (CSmartList), so that packets and screens
	// find it.
	internal void Regist()
	{
		m_bRegist = true;
		CSmartList<DnActor>.Add( m_nUniqueID, this );
	}

	// Readies the actor once its class, level and equipment are set: its values, full hit points
	// and mana, its skills, and the default action.
	public virtual void Initialize()
	{
		if( State != null )
		{
			State.UpdateState();
			State.HP = State.MaxHP;
			State.MP = State.MaxMP;
		}
		if( SkillUser != null )
			SkillUser.Initialize();
		if( Action != null )
			Action.SetAction( DEFAULT_ACTION, 0f, 0f, false );
	}

	public OctreeSphere GetOctreeSphere()
	{
		OctreeSphere kSphere = new OctreeSphere();
		kSphere.vCenter = HitPosition;
		kSphere.fRadius = m_fUnitSize * trans.localScale.x;
		return kSphere;
	}

	// What the actor wears, as the server names items.
	public DnItemNet[] GetItemNets()
	{
		List<DnItemNet> list = new List<DnItemNet>();
		if( PartsBody != null )
		{
			foreach( DnItem kItem in PartsBody.GetEquipItemList() )
				list.Add( MAPartsBody.MakeItemNet( kItem ) );
		}
		return list.ToArray();
	}

	// Takes the battle power before a change (an enchant) into PlayerTask's total, so that the
	// total after it (SetMyAllBattlePoint again) is compared with this one by the power alarm.
	public void SaveCurBattlePoint()
	{
		Task<PlayerTask>.Instance.SetMyAllBattlePoint();
	}

	// Shows or hides the actor's model (and what it wears) without taking it out of the world.
	public void SetVisible( bool bVisible )
	{
		foreach( Renderer renderer in GetComponentsInChildren<Renderer>( true ) )
			renderer.enabled = bVisible;
	}

	// Whether the hit can land on this actor: an actor that is not shown in the world cannot be hit.
	public bool IsHittable( MGHitObject.HitResult hitResult, bool bIgnoreAttacker )
	{
		if( !gameObject.activeInHierarchy )
			return false;
		return bIgnoreAttacker || hitResult.Attacker != this;
	}

	// A hit lands on the actor: the damage is the attacker's attack at the share of the signal's
	// DamageProb (percent, all of it when the signal has none), less the defence, at least 1. With
	// bCheckTeam an actor of the attacker's team is not hit. Returns whether the hit landed.
	public virtual bool OnDamage( MGHitObject.HitResult hitResult, bool bCheckTeam, int nHitIndex )
	{
		if( State == null || State.IsDie() || !IsHittable( hitResult, false ) )
			return false;

		DnActorState kAttackerState = null;
		if( hitResult.HitObject != null )
			kAttackerState = hitResult.HitObject.GetComponent<DnActorState>();
		if( kAttackerState == null && hitResult.Attacker != null )
			kAttackerState = hitResult.Attacker.State;
		if( bCheckTeam && kAttackerState != null && kAttackerState.Team == State.Team )
			return false;

		float fRate = 1f;
		string szHitAction = string.Empty;
		if( hitResult.Signal != null )
		{
			object value;
			if( hitResult.Signal.Value.TryGetValue( "DamageProb", out value ) && value is float )
				fRate = (float)value / 100f;
			if( hitResult.Signal.Value.TryGetValue( "HitAction", out value ) && value is string )
				szHitAction = (string)value;
		}
		fRate *= 1f + hitResult.fAddDamageRatio;

		int nAttack = kAttackerState != null ? kAttackerState.GetMeanDamage() : 0;
		int nDamage = Mathf.Max( Mathf.RoundToInt( nAttack * fRate ) - State.defence, 1 );
		bool bDie = State.AddDamage( nDamage );

		MAAiComponent ai = GetComponent<MAAiComponent>();
		if( ai != null )
			ai.onHit = true;

		if( hitResult.Direction.sqrMagnitude > 0f )
			trans.forward = -new Vector3( hitResult.Direction.x, 0f, hitResult.Direction.z );

		if( bDie )
			Action.SetAction( "Die", 0f, 2f, false );
		else if( !IsSuperArmor() )
		{
			if( Movement != null )
				Movement.ResetMove();
			Action.SetAction( string.IsNullOrEmpty( szHitAction ) ? "Hit_Front" : szHitAction, 0f, 2f, false );
		}
		return true;
	}

	// Whether a hit leaves the actor's action as it is (no hit action).
	protected virtual bool IsSuperArmor()
	{
		return false;
	}

	#region command
	// Turns the actor toward a target (it keeps facing it); null stops that.
	public void CmdLook( DnActor target )
	{
		if( Movement != null )
			Movement.LookTarget( target != null ? target.trans : null );
	}

	// Turns the actor toward a direction on the ground (x, z); bKeep keeps turning toward it
	// while it moves.
	public void CmdLook( Vector2 vDirection, bool bKeep )
	{
		if( Movement != null )
			Movement.Look( vDirection, bKeep );
	}

	// Moves the actor to vPos playing the action (Walk, Run).
	public void CmdMove( Vector3 vPos, string szActionName, int nLoopCount, float fBlendFrame )
	{
		if( State != null && !State.Movable )
			return;
		if( Movement != null )
			Movement.MoveTo( vPos );
		SetActionQueue( szActionName, nLoopCount, fBlendFrame, 0f, true );
	}

	// Stops the actor where it stands and plays the action.
	public void CmdStop( string szActionName, int nLoopCount, float fBlendFrame, float fStartFrame, bool bCheckSame )
	{
		if( Movement != null )
			Movement.ResetMove();
		SetActionQueue( szActionName, nLoopCount, fBlendFrame, fStartFrame, bCheckSame );
	}

	public void CmdAction( string szActionName, int nLoopCount, float fBlendFrame, float fStartFrame, bool bCheckSame )
	{
		SetActionQueue( szActionName, nLoopCount, fBlendFrame, fStartFrame, bCheckSame );
	}

	public void CmdResetMixedAction( bool bResetQueue )
	{
		if( Action != null )
			Action.ResetMixedAction( bResetQueue );
	}

	// Plays the action from the next frame (bCheckSame: not when it already plays or is queued).
	public void SetActionQueue( string szActionName, int nLoopCount, float fBlendFrame, float fStartFrame, bool bCheckSame )
	{
		if( Action == null || string.IsNullOrEmpty( szActionName ) )
			return;
		if( State != null && State.IsDie() )
			return;
		if( bCheckSame && Action.GetQueueAction() == szActionName )
			return;
		Action.SetActionQueue( szActionName, nLoopCount, fBlendFrame, fStartFrame );
	}

	// Puts on an item of the inventory (kInvenItem) or takes off a worn one (kEquipItem): the server
	// moves the items (Item/CHANGE_ITEM) and its reply brings them back in their new places.
	public void CmdChangeItem( DnItem kInvenItem, DnItem kEquipItem )
	{
		if( kInvenItem == null && kEquipItem == null )
			return;

		DnReqItemChangeItem kRequest = new DnReqItemChangeItem();
		kRequest.CharaterUnique = UniqueID;
		if( kInvenItem != null )
			kRequest.m_kInventoryItemNet = new DnItemNetSimple( kInvenItem.UniqueID, kInvenItem.m_nClassID, (short)kInvenItem.m_nCount );
		if( kEquipItem == null && kInvenItem != null && PartsBody != null )
			kEquipItem = PartsBody.GetParts( kInvenItem );
		if( kEquipItem != null )
			kRequest.m_kEquipItemNet = new DnItemNetSimple( kEquipItem.UniqueID, kEquipItem.m_nClassID, (short)kEquipItem.m_nCount );
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.CHANGE_ITEM, kRequest );
	}

	// Puts the learnt skill into a slot (0 the default attack, 1 the tumble, 2 to 4 the skills): the
	// server keeps the slots (Char/ATTACH_SKILL), and its reply puts it there (SkillTreeTask).
	public void CmdAttachSkill( int nSkillID, int nSlotIndex )
	{
		DnReqCharAttachSkill kRequest = new DnReqCharAttachSkill();
		kRequest.m_nCharacterUnique = UniqueID;
		kRequest.m_nSkillID = nSkillID;
		kRequest.m_nSlotIndex = (byte)nSlotIndex;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.ATTACH_SKILL, kRequest );
	}

	// Learns the skill, or raises it one level when it is known (bReset starts it again from level
	// 1), paying the level's gold and the item nNeedItemUnique: the server keeps the skills
	// (Char/ADD_SKILL), and its reply gives the skill its level (SkillTreeTask).
	public void CmdAddSkill( int nSkillID, bool bReset, long nNeedItemUnique )
	{
		DnReqCharAddSkill kRequest = new DnReqCharAddSkill();
		kRequest.m_nCharacterUnique = UniqueID;
		kRequest.m_nSkillID = nSkillID;
		kRequest.m_bReset = bReset;
		kRequest.m_nNeedItemSerialID = nNeedItemUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.ADD_SKILL, kRequest );
	}

	// Puts the card in the deck slot (DnCard.eDECK_SLOT), or takes it out of the deck: the server
	// keeps the deck (Char/EQUIP_CARD), and its reply shows it again (SkillTreeTask).
	public void CmdEquipCard( DnCard.eDECK_SLOT eSlot, DnCard kCard )
	{
		if( kCard == null )
			return;
		DnReqCharEquipCard kRequest = new DnReqCharEquipCard();
		kRequest.m_nCharacterUnique = UniqueID;
		kRequest.m_nCardUniqueID = kCard.uniqueID;
		kRequest.m_nSlot = (sbyte)eSlot;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.EQUIP_CARD, kRequest );
	}

	public void CmdUnEquipCard( DnCard kCard )
	{
		if( kCard == null )
			return;
		DnReqCharEquipCard kRequest = new DnReqCharEquipCard();
		kRequest.m_nCharacterUnique = UniqueID;
		kRequest.m_nCardUniqueID = kCard.uniqueID;
		kRequest.m_nSlot = -1;
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.EQUIP_CARD, kRequest );
	}

	// Sells the card (an item of the inventory, Item/SELL_ITEM); it leaves the deck first.
	public void CmdSellCard( long nCardUniqueID )
	{
		if( SkillCardUI.Instance != null )
			SkillCardUI.Instance.UnEquipCardSlot( nCardUniqueID );
		DnReqItemSell kRequest = new DnReqItemSell();
		kRequest.m_nSerialID = nCardUniqueID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.SELL_ITEM, kRequest );
	}
	#endregion
}
