// Replacement for NGUI's UIAtlas (NGUI 2.x API): a component that names the sprites of one texture
// atlas. The art is not shipped, so an atlas answers for any sprite name with a placeholder entry
// unless its list names the sprite itself.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	/// <summary>One sprite of the atlas: its rectangle and the inner (unstretched) rectangle, in pixels.</summary>
	[Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField]
	Material material;
	[SerializeField]
	List<Sprite> sprites = new List<Sprite>();

	// Placeholders made for names the list does not hold; not serialized, made again on demand.
	readonly Dictionary<string, Sprite> mPlaceholders = new Dictionary<string, Sprite>();

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	public List<Sprite> spriteList
	{
		get { return sprites; }
		set { sprites = value ?? new List<Sprite>(); }
	}

	/// <summary>
	/// The sprite of that name: the listed one, or a one-pixel placeholder for a name the list does
	/// not hold (the atlas art is not here). Null for an empty name.
	/// </summary>
	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		foreach (Sprite s in sprites)
		{
			if (s != null && s.name == name)
				return s;
		}
		Sprite placeholder;
		if (!mPlaceholders.TryGetValue(name, out placeholder))
		{
			placeholder = new Sprite();
			placeholder.name = name;
			mPlaceholders[name] = placeholder;
		}
		return placeholder;
	}

	/// <summary>Whether the list itself names the sprite (placeholders do not count).</summary>
	internal bool Lists(string name)
	{
		foreach (Sprite s in sprites)
		{
			if (s != null && s.name == name)
				return true;
		}
		return false;
	}
}
