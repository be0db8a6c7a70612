// Replacement for NGUI's UITable (NGUI 2.x API): lays its children out in a table of `columns`
// columns (a single row when 0), each column as wide and each row as tall as the largest child in
// it (by the bounds of the child's widgets), with padding around each child, growing down (or up).
// Children go in their order under the table, or by name when sorted. The table lays out when it
// starts, when Reposition is called, and at the end of a frame in which repositionNow was set.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	List<Transform> GetChildList()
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
		return list;
	}

	/// <summary>Puts each child in its place in the table; a child keeps its depth (z).</summary>
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> children = GetChildList();
		int count = children.Count;
		if (count == 0)
			return;
		int cols = columns > 0 ? columns : count;
		int rows = (count + cols - 1) / cols;

		// Each child's bounds in the table's space, taken relative to the child's own position.
		Bounds[] bounds = new Bounds[count];
		for (int i = 0; i < count; ++i)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, children[i]);
			b.center -= children[i].localPosition;
			bounds[i] = b;
		}

		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < count; ++i)
		{
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
		}

		float y = 0f;
		for (int row = 0; row < rows; ++row)
		{
			float x = 0f;
			for (int col = 0; col < cols; ++col)
			{
				int i = row * cols + col;
				if (i >= count)
					break;
				Transform t = children[i];
				Bounds b = bounds[i];
				float px = x + padding.x - b.min.x;
				float py = direction == Direction.Down ? -(y + padding.y) - b.max.y : y + padding.y - b.min.y;
				t.localPosition = new Vector3(px, py, t.localPosition.z);
				x += colWidth[col] + padding.x * 2f;
			}
			y += rowHeight[row] + padding.y * 2f;
		}
	}
}
