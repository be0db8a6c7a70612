// Replacement for NGUI's UIAnchor (NGUI 2.x API): in NGUI it keeps an object at a side of the
// camera's view. With no screen to place against it holds the camera it anchors to and the depth
// offset the code gives it.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera = null;
	public float depthOffset = 0f;
}
