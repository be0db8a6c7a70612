// Replacement for NGUI's UIGrid (NGUI 2.x API, with this game's inveressort): lays its children out
// in cells of cellWidth by cellHeight, in rows (Horizontal) or columns (Vertical) of maxPerLine
// (unbounded when 0). Children go in their order under the grid, or by name when sorted;
// inveressort reverses the order. Inactive children are skipped when hideInactive is set. The
// grid lays out when it starts, when Reposition is called, and at the end of a frame in which
// repositionNow was set.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;

	/// <summary>This game's switch: reverses the order of the children (by name, descending, when sorted).</summary>
	public bool inveressort = false;

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>The children in the order the grid lays them out.</summary>
	protected List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child == null || (hideInactive && !child.gameObject.activeSelf))
				continue;
			list.Add(child);
		}
		if (sorted)
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		if (inveressort)
			list.Reverse();
		return list;
	}

	/// <summary>Puts each child in its cell; a child keeps its depth (z).</summary>
	public virtual void Reposition()
	{
		repositionNow = false;
		int x = 0;
		int y = 0;
		foreach (Transform t in GetChildList())
		{
			float z = t.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
				t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			else
				t.localPosition = new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
