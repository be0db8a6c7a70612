using UnityEngine;

/// <summary>
/// The "loading" entry that SundriesFunc.StartWaitIndicator puts at an end of a list while the
/// next page is asked for (the view UI/WaitIndicator_DragPanel). In a table it stands at centerX,
/// the middle of the panel's window, once the table has laid it out.
/// </summary>
public class WaitIndicatorUI : MonoBehaviour
{
	// The x that the entry keeps; NaN leaves it where the list puts it.
	public float centerX = float.NaN;

	void LateUpdate()
	{
		if( float.IsNaN( centerX ) )
			return;

		Vector3 pos = transform.localPosition;
		if( pos.x != centerX )
			transform.localPosition = new Vector3( centerX, pos.y, pos.z );
	}
}
