// Replacement for NGUI's UIWidget (NGUI 2.x API): the base of everything NGUI draws. It holds the
// colour, depth and pivot in serialized fields, and knows its size relative to its scale and the
// panel above it. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mDepth = 0;

	Transform mTrans;
	protected bool mChanged = true;

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				mChanged = true;
			}
		}
	}

	public float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			color = c;
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot != value)
			{
				mPivot = value;
				mChanged = true;
			}
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				mChanged = true;
			}
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
				mTrans = transform;
			return mTrans;
		}
	}

	/// <summary>
	/// The panel that the widget belongs to: the nearest UIPanel on it or above it. A widget under no
	/// panel gets one on the top object of its hierarchy, as in NGUI.
	/// </summary>
	public UIPanel panel
	{
		get
		{
			UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
			if (p == null)
				p = cachedTransform.root.gameObject.AddComponent<UIPanel>();
			return p;
		}
	}

	/// <summary>The widget's size in units of its transform's scale; a plain widget is one by one.</summary>
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	/// <summary>
	/// Where the widget's top-left corner lies from its pivot, as a fraction of its relative size
	/// (x to the right, y upward).
	/// </summary>
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			switch (mPivot)
			{
				case Pivot.Top:
				case Pivot.Center:
				case Pivot.Bottom:
					v.x = -0.5f;
					break;
				case Pivot.TopRight:
				case Pivot.Right:
				case Pivot.BottomRight:
					v.x = -1f;
					break;
			}
			switch (mPivot)
			{
				case Pivot.Left:
				case Pivot.Center:
				case Pivot.Right:
					v.y = 0.5f;
					break;
				case Pivot.BottomLeft:
				case Pivot.Bottom:
				case Pivot.BottomRight:
					v.y = 1f;
					break;
			}
			return v;
		}
	}

	public virtual Material material
	{
		get { return null; }
		set { }
	}

	public virtual Texture mainTexture
	{
		get
		{
			Material mat = material;
			return mat != null ? mat.mainTexture : null;
		}
		set { }
	}

	/// <summary>Flags the widget for a rebuild; with nothing drawn, the flag is all there is.</summary>
	public virtual void MarkAsChanged()
	{
		mChanged = true;
	}

	/// <summary>Sets the widget's scale to its natural pixel size; a plain widget keeps its scale.</summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}

	/// <summary>The four corners of the widget in its own local space: top-left, top-right, bottom-right, bottom-left.</summary>
	internal Vector3[] LocalCorners()
	{
		Vector2 size = relativeSize;
		Vector2 offset = pivotOffset;
		float left = offset.x * size.x;
		float top = offset.y * size.y;
		float right = left + size.x;
		float bottom = top - size.y;
		return new Vector3[]
		{
			new Vector3(left, top, 0f),
			new Vector3(right, top, 0f),
			new Vector3(right, bottom, 0f),
			new Vector3(left, bottom, 0f),
		};
	}
}
