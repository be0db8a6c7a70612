// Replacement for NGUI's UISprite (NGUI 2.x API): a widget that shows one sprite of an atlas. It
// holds the atlas reference and the sprite name; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField]
	UIAtlas mAtlas;
	[SerializeField]
	string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas != value)
			{
				mAtlas = value;
				mChanged = true;
			}
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			string name = value ?? "";
			if (mSpriteName != name)
			{
				mSpriteName = name;
				mChanged = true;
			}
		}
	}

	public override Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : null; }
		set { }
	}

	/// <summary>The atlas entry of the current sprite name, or null without an atlas or a name.</summary>
	public UIAtlas.Sprite GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>
	/// Gives the sprite its pixel size as its scale when the atlas lists the sprite; a sprite whose
	/// art is missing keeps the scale it has.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mAtlas == null || !mAtlas.Lists(mSpriteName))
			return;
		UIAtlas.Sprite sp = mAtlas.GetSprite(mSpriteName);
		Transform t = cachedTransform;
		t.localScale = new Vector3(Mathf.Round(sp.outer.width), Mathf.Round(sp.outer.height), t.localScale.z);
	}
}
