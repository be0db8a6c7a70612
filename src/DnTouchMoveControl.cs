using UnityEngine;

/// <summary>
/// Moving the character by touching the ground. A drag that the UI starts sets
/// forceIgnoreDragging, so that the same touch does not move the character; it clears when the
/// touch ends.
/// </summary>
public class DnTouchMoveControl : MonoBehaviour
{
	public static bool forceIgnoreDragging;

	void Update()
	{
		if( forceIgnoreDragging && !Input.GetMouseButton( 0 ) )
			forceIgnoreDragging = false;
	}
}
