using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hit tests of attacks: which objects of a kind stand inside a fan in front of the attacker, or
/// inside a sphere.
/// </summary>
public static class MGHitObject
{
	// A hit: who attacks (Attacker), the object that carries the hit (the actor itself or its
	// projectile, whose state gives the attack), the signal that makes it (its values: DamageProb,
	// HitAction...), where it lands, the way it pushes (zero: none) and a share of damage added.
	public class HitResult
	{
		public DnActor Attacker;
		public MonoBehaviour HitObject;
		public EtActionSignal Signal;
		public Vector3 Position;
		public Vector3 Direction;
		public float fAddDamageRatio;

		public HitResult()
		{
		}

		public HitResult( DnActor attacker, MonoBehaviour hitObject, EtActionSignal signal, Vector3 vPosition, Vector3 vDirection, float fAddDamageRatio )
		{
			Attacker = attacker;
			HitObject = hitObject;
			Signal = signal;
			Position = vPosition;
			Direction = vDirection;
			this.fAddDamageRatio = fAddDamageRatio;
		}
	}

	// The active objects of type T whose distance from vPos on the ground plane lies between
	// fMinDistance and fMaxDistance and whose direction lies within fAngle degrees around vDir
	// (fAngle is the whole width of the fan, turned by fStartAngle). The height band is
	// fHeight +- fHeightRange around vPos. An actor's distance is to its body (Radius), as the AI
	// measures it when it attacks.
	public static List<T> CalcHitObject<T>( Vector3 vPos, Vector3 vDir, float fMinDistance, float fMaxDistance, float fHeight, float fHeightRange, float fStartAngle, float fAngle ) where T : Component
	{
		List<T> list = new List<T>();
		Vector3 vForward = Quaternion.Euler( 0f, fStartAngle, 0f ) * new Vector3( vDir.x, 0f, vDir.z );
		foreach( T obj in Object.FindObjectsOfType<T>() )
		{
			Vector3 vTo = obj.transform.position - vPos;
			if( Mathf.Abs( vTo.y - fHeight ) > fHeightRange )
				continue;
			vTo.y = 0f;
			float fDistance = vTo.magnitude;
			if( fDistance + Radius( obj ) < fMinDistance || fDistance - Radius( obj ) > fMaxDistance )
				continue;
			if( fDistance > 0f && Vector3.Angle( vForward, vTo ) > fAngle * 0.5f )
				continue;
			list.Add( obj );
		}
		return list;
	}

	// The active objects of type T within fRadius of vCenter (an actor's body within it).
	public static List<T> CalcHitObject<T>( Vector3 vCenter, float fRadius ) where T : Component
	{
		List<T> list = new List<T>();
		foreach( T obj in Object.FindObjectsOfType<T>() )
		{
			if( ( obj.transform.position - vCenter ).magnitude <= fRadius + Radius( obj ) )
				list.Add( obj );
		}
		return list;
	}

	// The radius of an actor's body (its octree sphere); 0 for other objects.
	static float Radius( Component obj )
	{
		DnActor actor = obj as DnActor;
		return actor != null ? actor.GetOctreeSphere().fRadius : 0f;
	}
}
