using UnityEngine;

/// <summary>
/// Small vector helpers. Directions on the ground are kept as Vector2 (x, z): Vec3toVec2 drops the
/// height and Vec2toVec3 puts it back at zero.
/// </summary>
public static class MathEx
{
	public static Vector3 Vec2toVec3( this Vector2 v )
	{
		return new Vector3( v.x, 0f, v.y );
	}

	public static Vector2 Vec3toVec2( this Vector3 v )
	{
		return new Vector2( v.x, v.z );
	}

	// A direction turned (and scaled) by the matrix, without its translation.
	public static Vector3 TransformNormal( Vector3 vNormal, Matrix4x4 matrix )
	{
		return matrix.MultiplyVector( vNormal );
	}

	// How far a move that started at fStartTime and lasts fDuration has come at fTime, from 0 to 1.
	// fPower shapes the curve: with bEaseOut the move starts fast and slows down to the end
	// (1 - (1 - t)^power), otherwise it starts slow (t^power).
	public static float GetLerpRatio( float fTime, float fStartTime, float fDuration, float fPower, bool bEaseOut )
	{
		float t = fDuration > 0f ? Mathf.Clamp01( ( fTime - fStartTime ) / fDuration ) : 1f;
		if( bEaseOut )
			return 1f - Mathf.Pow( 1f - t, fPower );
		return Mathf.Pow( t, fPower );
	}
}
