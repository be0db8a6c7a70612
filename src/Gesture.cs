using UnityEngine;

/// <summary>
/// The touch-gesture controller, the object of the view Controller/Gesture that UIMng makes at
/// start. UIMng keeps it active only while something listens to gestures (outside dungeons).
/// </summary>
public class Gesture : MonoBehaviour
{
	/// <summary>
	/// The number of handlers that listen to gestures; each counts itself in while it listens.
	/// </summary>
	public static int eventHandlerCount = 0;
}
