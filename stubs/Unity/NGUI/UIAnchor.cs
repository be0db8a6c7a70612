// Replacement for NGUI's UIAnchor (NGUI 2.x API): keeps an object at a side of its camera's view.
// Only the centre is used here (no view sets a side): once a frame the object is put at the centre
// of its camera's view, at the depth it has before the camera, as NGUI's does, so that the pointer's
// ray from the camera meets what lies on it. It holds the depth offset the code gives it.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera = null;
	public float depthOffset = 0f;

	void Update()
	{
		if (uiCamera == null)
			return;
		Transform t = transform;
		Vector3 centre = new Vector3(uiCamera.pixelWidth * 0.5f, uiCamera.pixelHeight * 0.5f, uiCamera.WorldToScreenPoint(t.position).z);
		Vector3 position = uiCamera.ScreenToWorldPoint(centre);
		if (t.position != position)
			t.position = position;
	}
}
