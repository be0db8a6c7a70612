// Replacement for NGUI's UITexture (NGUI 2.x API): a widget that shows a whole texture through a
// material. It holds the material and the texture; nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField]
	Material mMat;
	[SerializeField]
	Texture mTexture;

	public override Material material
	{
		get { return mMat; }
		set
		{
			if (mMat != value)
			{
				mMat = value;
				mChanged = true;
			}
		}
	}

	/// <summary>The texture shown: the one set here, else the material's.</summary>
	public override Texture mainTexture
	{
		get
		{
			if (mTexture != null)
				return mTexture;
			return mMat != null ? mMat.mainTexture : null;
		}
		set
		{
			if (mTexture != value)
			{
				mTexture = value;
				if (mMat != null)
					mMat.mainTexture = value;
				mChanged = true;
			}
		}
	}
}
