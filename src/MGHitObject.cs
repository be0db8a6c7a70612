using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hit tests of attacks: which objects of a kind stand inside a fan in front of the attacker.
/// </summary>
public static class MGHitObject
{
	public class HitResult
	{
		public DnActor Attacker;
	}

	// The active objects of type T whose distance from vPos on the ground plane lies between
	// fMinDistance and fMaxDistance and whose direction lies within fAngle degrees around vDir
	// (fAngle is the whole width of the fan, turned by fStartAngle). The height band is
	// fHeight +- fHeightRange around vPos.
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
			if( fDistance < fMinDistance || fDistance > fMaxDistance )
				continue;
			if( fDistance > 0f && Vector3.Angle( vForward, vTo ) > fAngle * 0.5f )
				continue;
			list.Add( obj );
		}
		return list;
	}
}
