using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A projectile that an actor shoots (an arrow, a spell): a copy of the object the projectile
/// signal names, with its own actions (DnActionBase) and a state (ActorState) that fights with the
/// shooter's values. Its trajectory script (DnProjectileTrajectories*) reads the script
/// parameters of the signal, flies it and lands its hits; the state effects it carries
/// (StateEffect, by source in dicStateEffectPropertyGroup) go with the hits. Its "Destroy" action
/// ends it.
/// </summary>
public class DnProjectile : MonoBehaviour
{
	// How far a weapon without data reaches.
	private const float DEFAULT_WEAPON_LENGTH = 5f;

	public DnActionBase Action { get; private set; }
	public DnActorState ActorState { get; private set; }

	public DnSkill actorSkill;
	public DnWeapon actorWeapon;
	public string m_szItemName = string.Empty;
	public Dictionary<int, DnStateEffectPropertyGroup> dicStateEffectPropertyGroup = new Dictionary<int, DnStateEffectPropertyGroup>();
	public DnStateEffect StateEffect = new DnStateEffect();
	// Whether it hits props too, and the action the shooter changes to when it hits.
	public bool CheckProp = true;
	public string ChangeAction = string.Empty;
	// Objects it no longer hits (those a chain has already hit).
	public List<GameObject> m_listIgnoreCustomCheckTarget = new List<GameObject>();

	public int ScripParamCount { get; private set; }
	public int[] ScriptParamInt { get; private set; }
	public float[] ScriptParamFloat { get; private set; }
	public GameObject LoadedGameObject { get; private set; }

	private DnActor m_kShooter;
	private string m_szLastAction = string.Empty;

	// Shoots a copy of goProjectile (a blank object without one) from vPos toward vDirection.
	public static DnProjectile Create( DnActor kShooter, GameObject goProjectile, Vector3 vPos, Vector3 vDirection, Vector3 vScale )
	{
		GameObject go = goProjectile != null ? SundriesFunc.Instantiate( goProjectile ) : new GameObject( "Projectile" );
		go.transform.position = vPos;
		if( vDirection.sqrMagnitude > 0f )
			go.transform.forward = vDirection.normalized;
		go.transform.localScale = vScale;

		if( go.GetComponent<DnActionBase>() == null )
			go.AddComponent<DnActionBase>();
		if( go.GetComponent<DnActorState>() == null )
			go.AddComponent<DnActorState>();
		DnProjectile kProjectile = go.GetComponent<DnProjectile>();
		if( kProjectile == null )
			kProjectile = go.AddComponent<DnProjectile>();
		kProjectile.Setup();

		kProjectile.m_kShooter = kShooter;
		if( kShooter != null )
		{
			if( kShooter.State != null )
				kProjectile.ActorState.SetBaseStateValue( kShooter.State );
			kProjectile.actorWeapon = kShooter.Weapon;
		}
		return kProjectile;
	}

	void Awake()
	{
		ScriptParamInt = new int[0];
		ScriptParamFloat = new float[0];
		Setup();
	}

	private void Setup()
	{
		Action = GetComponent<DnActionBase>();
		ActorState = GetComponent<DnActorState>();
		if( Action != null && enabled )
			Action.InsertSignalReceiver( OnSignal );
	}

	void OnEnable()
	{
		if( Action != null )
			Action.InsertSignalReceiver( OnSignal );
	}

	// Once its "Destroy" action has played out, the projectile is gone.
	void Update()
	{
		if( Action == null )
			return;
		string szAction = Action.GetCurrentAction();
		if( m_szLastAction == "Destroy" && szAction != "Destroy" )
			Destroy( gameObject );
		m_szLastAction = szAction;
	}

	void OnDisable()
	{
		if( Action != null )
			Action.RemoveSignalReceiver( OnSignal );
	}

	public DnActor GetShooter()
	{
		return m_kShooter;
	}

	public float GetWeaponLength()
	{
		return DEFAULT_WEAPON_LENGTH;
	}

	// The parameters of the trajectory script, from the projectile signal.
	public void SetScriptParam( int nCount, int[] nParamInt, float[] fParamFloat, GameObject goLoaded )
	{
		ScripParamCount = nCount;
		ScriptParamInt = nParamInt != null ? nParamInt : new int[0];
		ScriptParamFloat = fParamFloat != null ? fParamFloat : new float[0];
		LoadedGameObject = goLoaded;
	}

	// The "Destroy" signal of its actions ends the projectile.
	private void OnSignal( EtActionSignal signal, float fSignalStartTime, float fSignalEndTime, int nSignalArrayIndex )
	{
		if( signal.SignalName == "Destroy" )
			Destroy( gameObject );
	}
}
