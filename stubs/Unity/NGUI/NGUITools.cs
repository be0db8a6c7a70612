// Replacement for NGUI's NGUITools (NGUI 2.x API): helpers to add children and widgets, switch
// objects on and off, destroy them, find components upward, set layers and encode colours. Sound
// is not played.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty object under the parent, on the parent's layer, with an identity local transform.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Attach(parent, go);
		return go;
	}

	/// <summary>A copy of the prefab under the parent, on the parent's layer, with an identity local transform.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null)
			return AddChild(parent);
		GameObject go = Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null)
			return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>A new child object holding a widget of type T, drawn above the widgets already under the parent.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		bool any = false;
		if (go != null)
		{
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
			{
				depth = any ? Mathf.Max(depth, w.depth) : w.depth;
				any = true;
			}
		}
		GameObject child = AddChild(go);
		child.name = typeof(T).Name;
		T widget = child.AddComponent<T>();
		widget.depth = any ? depth + 1 : 0;
		return widget;
	}

	/// <summary>A box collider on the object that covers the widgets under it (the one it has, else a new one).</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null)
			return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
			box = go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}

	/// <summary>
	/// Destroys the object at the end of the frame; a game object is hidden and leaves its parent at
	/// once, so that grids and tables no longer count it.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
			return;
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.SetActive(false);
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null)
			Object.DestroyImmediate(obj);
	}

	/// <summary>Shows or hides the object.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	/// <summary>Whether the object is active in the scene.</summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The first component of type T on the object or on one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
			return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}

	/// <summary>Puts the object and everything under it on the layer.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		if (go == null)
			return;
		go.layer = layer;
		foreach (Transform child in go.transform)
			SetLayer(child.gameObject, layer);
	}

	/// <summary>The colour as RRGGBB hex digits, as NGUI's text encoding writes colours.</summary>
	public static string EncodeColor(Color c)
	{
		Color32 c32 = c;
		return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2");
	}

	/// <summary>There is no audio output: nothing plays and no source is returned.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		return null;
	}
}
