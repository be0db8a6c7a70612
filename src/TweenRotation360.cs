using UnityEngine;

/// <summary>
/// Tween the object's local rotation.
/// </summary>

[AddComponentMenu("Script/UI")]
public class TweenRotation360 : TweenRotation {

	protected override void OnUpdate (float factor, bool isFinished) 
	{ 
		// Interpolates the Euler-angle vectors instead of quaternions, so a target such as 360
		// degrees does not collapse to the shortest rotation.
		cachedTransform.localRotation = Quaternion.Euler( Vector3.Slerp(from, to, factor) );
	}
	
	/// <summary>
	/// Starts the tweening operation.
	/// </summary>
	
	static public TweenRotation360 Begin (GameObject go, float duration, Vector3 eulerAngles)
	{
		TweenRotation360 comp = UITweener.Begin<TweenRotation360>(go, duration);
		// Starts from the current rotation.
		comp.from = comp.rotation.eulerAngles;
		comp.to = eulerAngles;
		return comp;
	}
}
