using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task of automatic battle: while autoBattle is on, the AI of the player's actor fights by
/// itself; this task finds it the monsters to fight and the props to break.
/// </summary>
public class AiBattleTask : Task<AiBattleTask>
{
	// What SetTargetMonster returns: a target was set, there was no monster, or every monster was
	// out of reach (the way to it is blocked).
	private const int RESULT_SUCCESS = 0;
	private const int RESULT_NO_MONSTER = -1;
	private const int RESULT_BLOCKED = -3;

	public bool autoBattle;

	public AiBattleTask()
	{
		Instance = this;
	}

	public override void Initialize()
	{
		autoBattle = false;
	}

	// The automatic battle uses the skills of the player's slots by itself once the server allows it
	// (System/AUTO_COMBAT; VipSystemTask.AutoSkillEnable keeps its answer): asked when it is
	// first turned on.
	public void RequestAutoCombat()
	{
		if( Task<VipSystemTask>.Instance.AutoSkillEnable != 1 )
			Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.AUTO_COMBAT );
	}

	// Whether no living monster is left to fight.
	public bool IsClearAutoTarget()
	{
		foreach( DnActor actor in DnActor.ScanActor( Vector3.zero, float.MaxValue, false ) )
		{
			if( actor is DnMonsterActor && actor.State != null && !actor.State.IsDie() )
				return false;
		}
		return true;
	}

	// Gives the AI the nearest living monster that it can reach (bIgnoreBlock: whatever the way);
	// RESULT_SUCCESS, RESULT_NO_MONSTER or RESULT_BLOCKED.
	public int SetTargetMonster( ref MAAiComponent ai, bool bIgnoreBlock )
	{
		DnActor kActor = ai != null ? ai.GetComponent<DnActor>() : null;
		if( kActor == null )
			return RESULT_NO_MONSTER;

		List<DnActor> list = new List<DnActor>();
		foreach( DnActor actor in DnActor.ScanActor( kActor.trans.position, float.MaxValue, false ) )
		{
			if( actor is DnMonsterActor && actor.State != null && !actor.State.IsDie() )
				list.Add( actor );
		}
		if( list.Count == 0 )
			return RESULT_NO_MONSTER;

		Vector3 vPos = kActor.trans.position;
		list.Sort( ( a, b ) => ( a.trans.position - vPos ).sqrMagnitude.CompareTo( ( b.trans.position - vPos ).sqrMagnitude ) );
		foreach( DnActor monster in list )
		{
			if( !bIgnoreBlock && DnHeightDivision.Instance != null )
			{
				List<Vector3> path = DnHeightDivision.Instance.FindPath( vPos, monster.trans.position );
				if( path == null || path.Count == 0 )
					continue;
			}
			ai.target = monster;
			return RESULT_SUCCESS;
		}
		return RESULT_BLOCKED;
	}

	// Gives the AI the nearest prop within fDistance that is there to be broken.
	public void SetBrokenProp( ref MAAiComponent ai, float fDistance )
	{
		if( ai == null )
			return;
		Vector3 vPos = ai.transform.position;
		DnProp kNear = null;
		float fMin = fDistance * fDistance;
		foreach( DnProp prop in Object.FindObjectsOfType<DnProp>() )
		{
			if( !prop.gameObject.activeInHierarchy || !prop.isVisibleProp )
				continue;
			float fSqr = ( prop.trans.position - vPos ).sqrMagnitude;
			if( fSqr > fMin )
				continue;
			fMin = fSqr;
			kNear = prop;
		}
		ai.prop = kNear;
		if( kNear != null )
			ai.propPos = kNear.trans.position;
	}
}
