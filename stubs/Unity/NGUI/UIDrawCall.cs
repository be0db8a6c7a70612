// Replacement for NGUI's UIDrawCall (NGUI 2.x API): in NGUI the mesh that draws a panel's widgets.
// Nothing is drawn here; the class remains for its Clipping modes, which panels hold.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}
}
