// Stand-in for the Interpolate script (Unify Community Wiki): only NewCatmullRom, as Lightning.cs
// calls it. It yields a Catmull-Rom spline that passes through every control point, with `slices`
// points inserted between each pair of neighbours: n control points give n + (n - 1) * slices points
// when open (Lightning passes 3 points and 5 slices and fills 13 vertex pairs), and n * (slices + 1)
// + 1 when looped, the last one closing back on the first.
using System.Collections.Generic;
using UnityEngine;

public static class Interpolate
{
	/// <summary>
	/// The points are computed anew on each enumeration, so a caller may walk the result more than
	/// once (Lightning walks it once per mesh strip). The control points are read then, not copied.
	/// </summary>
	public static IEnumerable<Vector3> NewCatmullRom(Vector3[] nodes, int slices, bool loop)
	{
		if (nodes == null || nodes.Length == 0)
		{
			yield break;
		}

		if (slices < 0)
		{
			slices = 0;
		}

		int count = nodes.Length;
		if (count == 1)
		{
			yield return nodes[0];
			yield break;
		}

		// An open curve has one segment fewer than points; a loop also joins the last to the first.
		int segments = loop ? count : count - 1;
		for (int seg = 0; seg < segments; seg++)
		{
			Vector3 p0 = NodeAt(nodes, seg - 1, loop);
			Vector3 p1 = NodeAt(nodes, seg, loop);
			Vector3 p2 = NodeAt(nodes, seg + 1, loop);
			Vector3 p3 = NodeAt(nodes, seg + 2, loop);

			yield return p1;

			for (int i = 1; i <= slices; i++)
			{
				float t = (float)i / (slices + 1);
				yield return CatmullRom(p0, p1, p2, p3, t);
			}
		}

		yield return loop ? nodes[0] : nodes[count - 1];
	}

	/// <summary>
	/// A loop wraps the index around; an open curve repeats its end points past either end, so the
	/// first and last segments start and finish with the direction toward their one neighbour.
	/// </summary>
	private static Vector3 NodeAt(Vector3[] nodes, int index, bool loop)
	{
		int count = nodes.Length;
		if (loop)
		{
			index %= count;
			if (index < 0)
			{
				index += count;
			}
		}
		else if (index < 0)
		{
			index = 0;
		}
		else if (index >= count)
		{
			index = count - 1;
		}

		return nodes[index];
	}

	/// <summary>
	/// Uniform Catmull-Rom between p1 (t = 0) and p2 (t = 1), with tangents (p2 - p0) / 2 at p1 and
	/// (p3 - p1) / 2 at p2.
	/// </summary>
	private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;

		Vector3 a = p1 * 2f;
		Vector3 b = p2 - p0;
		Vector3 c = p0 * 2f - p1 * 5f + p2 * 4f - p3;
		Vector3 d = p1 * 3f - p0 - p2 * 3f + p3;

		return (a + b * t + c * t2 + d * t3) * 0.5f;
	}
}
