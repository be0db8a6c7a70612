// Stand-in for the PathFinderFast A* script: the grid path finder that DnHeightDivision builds over
// its byte attribute grid. A* over eight neighbours (straight steps cost 10, diagonal ones 14,
// octile distance as the estimate), in the form that DnHeightDivision calls and reads it.
using System.Collections.Generic;

public class PathFinderFast
{
	/// <summary>
	/// One grid cell of a found path: X is the first index of the grid, Y the second.
	/// </summary>
	public struct PathFinderNode
	{
		public int X;
		public int Y;
	}

	private const int STRAIGHT_COST = 10;
	private const int DIAGONAL_COST = 14;

	private static readonly int[] s_DirX = { 1, 0, -1, 0, 1, -1, -1, 1 };
	private static readonly int[] s_DirY = { 0, 1, 0, -1, 1, 1, -1, -1 };

	private byte[,] m_Grid;
	private int m_nWidth;
	private int m_nHeight;

	// Per-cell search state, kept between calls and cleared at the start of each search.
	private int[] m_Cost;
	private int[] m_Parent;
	private byte[] m_State;

	private const byte STATE_NONE = 0;
	private const byte STATE_OPEN = 1;
	private const byte STATE_CLOSED = 2;

	/// <summary>
	/// The grid is indexed [x, y] and is read, not copied, so later changes to it count. A cell is
	/// blocked when any of its low four bits is set; the high four bits are flags that leave it
	/// walkable (DnHeightDivision marks blocked cells 1 and tests `& 0x0F` the same way).
	/// </summary>
	public PathFinderFast(byte[,] grid)
	{
		m_Grid = grid;
		m_nWidth = grid.GetLength(0);
		m_nHeight = grid.GetLength(1);

		int size = m_nWidth * m_nHeight;
		m_Cost = new int[size];
		m_Parent = new int[size];
		m_State = new byte[size];
	}

	/// <summary>
	/// Searches from (startX, startY) to (endX, endY) and returns the cells of a shortest path, both
	/// ends included, in the order walked back from the end: the list starts at the end cell and
	/// finishes at the start cell (DnHeightDivision passes its target as the start and its own
	/// position as the end, and walks the list from the first node). Returns null when either point
	/// lies outside the grid or no path joins them. The two end cells are taken as they are, blocked
	/// or not, so a walker can leave a blocked cell and reach one; every cell between them must be
	/// open. A diagonal step is taken only when both straight cells beside it are open, so a path
	/// never cuts a blocked corner.
	/// </summary>
	public List<PathFinderNode> FindPath(int startX, int startY, int endX, int endY)
	{
		if (false == IsInside(startX, startY) || false == IsInside(endX, endY))
		{
			return null;
		}

		System.Array.Clear(m_State, 0, m_State.Length);

		int start = startY * m_nWidth + startX;
		int end = endY * m_nWidth + endX;

		// Ties on the total are broken toward the smaller estimate, i.e. the cell nearer the end.
		PriorityQueue<int, (int, int)> open = new PriorityQueue<int, (int, int)>();
		m_Cost[start] = 0;
		m_Parent[start] = start;
		m_State[start] = STATE_OPEN;
		int startEstimate = Estimate(startX, startY, endX, endY);
		open.Enqueue(start, (startEstimate, startEstimate));

		while (open.Count > 0)
		{
			int current = open.Dequeue();
			if (m_State[current] == STATE_CLOSED)
			{
				// A stale entry left behind when a cheaper way to this cell was found.
				continue;
			}

			m_State[current] = STATE_CLOSED;

			if (current == end)
			{
				return BuildPath(start, end);
			}

			int cx = current % m_nWidth;
			int cy = current / m_nWidth;

			for (int dir = 0; dir < 8; dir++)
			{
				int nx = cx + s_DirX[dir];
				int ny = cy + s_DirY[dir];
				if (false == IsInside(nx, ny))
				{
					continue;
				}

				int next = ny * m_nWidth + nx;
				if (next != end && IsBlocked(nx, ny))
				{
					continue;
				}

				bool bDiagonal = dir >= 4;
				if (bDiagonal && (IsBlocked(nx, cy) || IsBlocked(cx, ny)))
				{
					continue;
				}

				if (m_State[next] == STATE_CLOSED)
				{
					continue;
				}

				int cost = m_Cost[current] + (bDiagonal ? DIAGONAL_COST : STRAIGHT_COST);
				if (m_State[next] == STATE_OPEN && cost >= m_Cost[next])
				{
					continue;
				}

				m_Cost[next] = cost;
				m_Parent[next] = current;
				m_State[next] = STATE_OPEN;
				int estimate = Estimate(nx, ny, endX, endY);
				open.Enqueue(next, (cost + estimate, estimate));
			}
		}

		return null;
	}

	private List<PathFinderNode> BuildPath(int start, int end)
	{
		List<PathFinderNode> path = new List<PathFinderNode>();
		int cell = end;
		while (true)
		{
			PathFinderNode node = new PathFinderNode();
			node.X = cell % m_nWidth;
			node.Y = cell / m_nWidth;
			path.Add(node);

			if (cell == start)
			{
				break;
			}

			cell = m_Parent[cell];
		}

		return path;
	}

	private bool IsInside(int x, int y)
	{
		return x >= 0 && y >= 0 && x < m_nWidth && y < m_nHeight;
	}

	private bool IsBlocked(int x, int y)
	{
		return (m_Grid[x, y] & 0x0F) != 0;
	}

	/// <summary>
	/// Octile distance in the same units as the step costs: never more than the true cost.
	/// </summary>
	private static int Estimate(int x, int y, int endX, int endY)
	{
		int dx = x > endX ? x - endX : endX - x;
		int dy = y > endY ? y - endY : endY - y;
		int diagonal = dx < dy ? dx : dy;
		int straight = (dx > dy ? dx : dy) - diagonal;
		return diagonal * DIAGONAL_COST + straight * STRAIGHT_COST;
	}
}
