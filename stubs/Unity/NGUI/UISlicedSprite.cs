// Replacement for NGUI's UISlicedSprite (NGUI 2.x API): a sprite drawn as nine slices so that it
// stretches with its scale. Only the drawing differs, so it holds what UISprite holds.
using UnityEngine;

public class UISlicedSprite : UISprite
{
	/// <summary>A sliced sprite is sized by its scale and keeps it; only the position snaps.</summary>
	public override void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}
