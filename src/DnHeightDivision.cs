/*
 * Builds a walkability grid and a height grid for a rectangular world area by raycasting down onto
 * colliders, then answers height queries, straight-line clearance checks and smoothed path
 * requests from them. Initialize must set the offset, size, cell size and height tolerance before
 * GenerationCollisionHeightmap fills m_Heightmap and m_Attribute and creates a PathFinderFast from
 * the attribute grid. During generation and in CalcOffset2Pos, world x grows with cell x from
 * mOffset.x while world z shrinks as cell z grows from mOffset.z. GetHeight, FindPath,
 * CanDirectNode, GetAttribute and DrawBlock read the grids that generation last produced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DnHeightDivision : IDisposable
{
    #region Variables.

    /// <summary>
    /// Per-cell flags indexed [x, z], sized to a square grid; a nonzero low nibble (0x0F) blocks a
    /// cell for CanDirectNode, bits 0x10 to 0x80 are read only by DrawBlock, and generation writes
    /// only 0 or 1.
    /// </summary>
    private byte[,] m_Attribute;
    /// <summary>
    /// Surface height per real cell [x, z]; cells blocked during sampling stay 0 unless the
    /// deviation pass replaces them with the average.
    /// </summary>
    private float[,] m_Heightmap;
    private PathFinderFast m_PathFinder;

    /// <summary>
    /// Lowest value in m_Heightmap after generation, counting cells left at zero.
    /// </summary>
    public float mMinimumHeight;
    Vector2 mWorldSize = Vector2.zero;
    float mfHeightBlockSize = 0.5f;
    /// <summary>
    /// Largest allowed distance of a cell height from the grid average before that cell is
    /// flattened and blocked.
    /// </summary>
    float mfMaximumHeight = 0.3f;
    Vector3 mOffset = Vector3.zero;
    #endregion


    public DnHeightDivision()
    {
        // Each construction replaces the static Instance, so the most recently built object is the
        // one exposed.
        Instance = this;
    }
    public static DnHeightDivision Instance { get; set; }

    public void Dispose()
    {
        // Clears Instance unconditionally, even if another object has replaced it since.
        Instance = null;
    }
    /// <summary>
    /// Must run before GenerationCollisionHeightmap, since grid dimensions and sample positions are
    /// derived from these values.
    /// </summary>
    public void Initialize(Vector3 offset, float width, float height, float blockSize, 
        float maximumHeight)
    {
        mOffset = offset;
        mWorldSize.x = width;
        mWorldSize.y = height;
        mfHeightBlockSize = blockSize;
        mfMaximumHeight = maximumHeight;
    }

    public float GetBlockSize()
    {
        return mfHeightBlockSize;
    }
    public Vector3 Offset
    {
        get { return mOffset; }
        protected set { }
    }
    #region Collision.
    public void GenerationCollisionHeightmap(int checkRayDivisionCount = 4)
    {
        Debug.LogWarning("GenerationCollisionHeightmap");
        // Cell counts include one extra world unit; width 31 with block 0.5 gives (31 + 1) / 0.5 =
        // 64 cells.
        int nX = (int)((mWorldSize.x + 1) / mfHeightBlockSize);
        int nZ = (int)((mWorldSize.y + 1) / mfHeightBlockSize);

        int twoX = SundriesFunc.GetNearPowerOfTwo(nX);
        int twoZ = SundriesFunc.GetNearPowerOfTwo(nZ);

        // Both sides take the larger value, so the attribute grid handed to PathFinderFast is
        // square.
        if (twoX < twoZ) twoX = twoZ;
        else if (twoX > twoZ) { twoZ = twoX; }

        m_Heightmap = null;
        m_Attribute = null;
        m_PathFinder = null;

        m_Heightmap = new float[nX, nZ];
        m_Attribute = new byte[twoX, twoZ];

        // Padding cells beyond the real grid are marked blocked. Every cell where x or z exceeds
        // the real size is covered here.
        for (int z = 0; z < twoZ; z++)
        {
            for (int x = 0; x < twoX; x++)
            {
                if (x >= nX || z >= nZ)
                    m_Attribute[x, z] = 1;
            }
        }

        Debug.LogWarning(nX + ", " + nZ + ", " + twoX + ", " + twoZ);
        
        RaycastHit hit;
        RaycastHit hit2;
        Vector3 vRay = Vector3.zero;

        float fAverage = 0;
        int nCount = 0;

        // nColl covers prop and Default objects standing on the ground; nColl2 is the background
        // ground layer.
        int nColl = (1 << LayerMask.NameToLayer("prop")) | (1 << LayerMask.NameToLayer("Default"));
        int nColl2 = (1 << LayerMask.NameToLayer("background"));
        for (int z = 0; z < nZ; z++)
        {
            for (int x = 0; x < nX; x++)
            {
                bool isSetNull = true;
                float distance = 0;
                // Samples a checkRayDivisionCount by checkRayDivisionCount lattice spanning the
                // cell edge to edge; with block 0.5 and count 4 the step is 0.5/3, giving offsets
                // 0, 0.167, 0.333 and 0.5. The first failing sample stops both loops.
                for (int j = 0; j < checkRayDivisionCount; j++)
                {
                    for (int i = 0; i < checkRayDivisionCount; i++)
                    {
                        vRay.x = mOffset.x + (x * mfHeightBlockSize + (mfHeightBlockSize / (checkRayDivisionCount - 1)) * i);
                        vRay.z = mOffset.z - (z * mfHeightBlockSize + (mfHeightBlockSize / (checkRayDivisionCount - 1)) * j);
                        // Rays start at y 20 and reach 30 units down, so only surfaces between y
                        // 20 and y -10 are found.
                        vRay.y = 20;

                        bool checkMeshCollider = true;
                        // A sample with no background hit below it blocks the cell.
                        if (Physics.Raycast(vRay, Vector3.down, out hit, 30, nColl2))
                        {
                            distance = hit.distance;
                        }
                        else
                        {
                            checkMeshCollider = false;
                        }
                        if (checkMeshCollider && Physics.Raycast(vRay, Vector3.down, out hit2, 30, nColl))
                        {
                            // An obstacle more than 0.5 units above the ground hit blocks the
                            // cell; a door does so only when its DnDungeonRoom parent is the last
                            // room.
                            if (false == hit2.collider.gameObject.name.ToLower().Contains("door"))
                            {
                                if ((hit.distance - hit2.distance) > 0.5f)
                                {
                                    checkMeshCollider = false;
                                }
                            }
                            else
                            {
                                DnDungeonRoom parent = SundriesFunc.FindInParents<DnDungeonRoom>(hit2.collider.gameObject);
                                if (null != parent && true == parent.IsLastRoom && (hit.distance - hit2.distance) > 0.5f)
                                {
                                    checkMeshCollider = false;
                                }
                            }
                        }

                        if (false == checkMeshCollider)
                        {
                            isSetNull = false;
                            break;
                        }
                    }

                    if (false == isSetNull)
                        break;
                }

                if (isSetNull == true)
                {
                    // Uses the background distance of the final sample; a hit 19 units below the
                    // start gives 20 - 19 + 0.08 = 1.08.
                    m_Heightmap[x, z] = (20 - distance + 0.08f);
                    fAverage += m_Heightmap[x, z];
                    ++nCount;
                }
                else
                {
                    m_Attribute[x, z] = 1;
                }
            }
        } // for z end.

        // Average over walkable cells only; blocked cells are left out of both sum and count.
        fAverage /= nCount;

        mMinimumHeight = fAverage;
        for (int oz = 0; oz < nZ; oz++)
        {
            for (int ox = 0; ox < nX; ox++)
            {
                // Flattens outliers: with average 1.0 and tolerance 0.3, a cell at 1.4 is set to
                // 1.0 and blocked while one at 0.8 stays. Blocked cells still holding 0 are also
                // replaced when the average exceeds the tolerance.
                if (Mathf.Abs(fAverage - m_Heightmap[ox, oz]) > mfMaximumHeight)
                {
                    m_Heightmap[ox, oz] = fAverage;
                    m_Attribute[ox, oz] = 1;
                }

                if (m_Heightmap[ox, oz] < mMinimumHeight)
                {
                    mMinimumHeight = m_Heightmap[ox, oz];
                }
            }
        }

        // Created last so it receives the attribute grid with blocking from both passes applied.
        m_PathFinder = new PathFinderFast(m_Attribute);
    }
    #endregion

    #region Convert coordinates
    /// <summary>
    /// Moves a world point into the frame used for cell lookups: x relative to mOffset.x, and z as
    /// mWorldSize.y minus (z + mOffset.z).
    /// </summary>
    void CalcBlockOffset(ref float fX, ref float fZ)
    {
        fX = fX - mOffset.x;
        fZ = fZ + mOffset.z;
        fZ = mWorldSize.y - fZ;
    }

    void CalcWorldOffset(ref float fX, ref float fZ)
    {
        fX = fX + mOffset.x;
        fZ = fZ - mOffset.z;
        fZ = mWorldSize.y + fZ;
    }
    /// <summary>
    /// Calcs the block offset.
    /// </summary>
    /// <param name="fX">World space x coordinate..</param>
    /// <param name="fZ">World space z coordinate.</param>
    /// <param name="nX">Out block offset x.</param>
    /// <param name="nZ">Out block offset z.</param>
    void CalcPos2Offset(float fX, float fZ, out int nX, out int nZ)
    {
        CalcBlockOffset(ref fX, ref fZ);

        // Truncation toward zero maps anything between -1 and 1 cell to index 0; points outside
        // the grid give indexes out of range.
        nX = (int)(fX / mfHeightBlockSize);
        nZ = (int)(fZ / mfHeightBlockSize);
    }
    /// <summary>
    /// Calcs the offset2 position.
    /// </summary>
    /// <param name="nX">Offset x.</param>
    /// <param name="nZ">Offset z.</param>
    /// <param name="fX">The x coordinate(out).</param>
    /// <param name="fZ">The z coordinate.(out)</param>
    void CalcOffset2Pos(int nX, int nZ, out float fX, out float fZ)
    {
        // Returns the cell centre: x grows and z shrinks from mOffset by whole cells plus half a
        // cell, matching the generation sample layout.
        fX = (mOffset.x + nX * mfHeightBlockSize + (mfHeightBlockSize / 2));
        fZ = (mOffset.z - nZ * mfHeightBlockSize - (mfHeightBlockSize / 2));
    }
    #endregion

    #region get height
    /// <summary>
    /// Gets the height at the x, z coordinate.
    /// </summary>
    /// <returns>The height.</returns>
    /// <param name="fX">F x.</param>
    /// <param name="fZ">F z.</param>
    public float GetHeight(float fX, float fZ)
    {
        CalcBlockOffset(ref fX, ref fZ);
        int nX = 0, nZ = 0;
        float fDegreeX = 0;
        float fDegreeZ = 0;
        float[] afHeight = new float[4];
        float fResult = 0;

        #region Conrtol overflow character.
        // Clamps into the grid so the cell index stays non-negative; the upper bound sits 0.1
        // inside the world size.
        if (fX < 0)
            fX = 0;
        else if (fX >= mWorldSize.x)
            fX = mWorldSize.x - 0.1f;

        if (fZ < 0)
            fZ = 0;
        else if (fZ >= mWorldSize.y)
            fZ = mWorldSize.y - 0.1f;
        #endregion

        nX = (int)(fX / mfHeightBlockSize);
        nZ = (int)(fZ / mfHeightBlockSize);
        
        // Fractional position inside the cell, from 0 up to but not including 1.
        fDegreeX = fX / mfHeightBlockSize - nX;
        fDegreeZ = fZ / mfHeightBlockSize - nZ;

        afHeight[0] = m_Heightmap[nX, nZ];
        afHeight[1] = m_Heightmap[nX + 1, nZ];
        afHeight[2] = m_Heightmap[nX, nZ + 1];
        afHeight[3] = m_Heightmap[nX + 1, nZ + 1];

        // Splits the cell along the diagonal from corner 0 to corner 3 and interpolates on the
        // plane of the triangle holding the point; with fx 0.5, fz 0.25 and heights h0 0, h1 1, h3
        // 2, v1 is 1, z1 is 0.5, the ratio 0.5 and the result 0.75. Here fDegreeX is positive, so
        // the ratio never divides by zero.
        if (fDegreeX > fDegreeZ)
        {
            float prev = afHeight[0] * (1 - fDegreeX);
            float v1 = prev + afHeight[3] * fDegreeX;
            float z1 = prev + afHeight[1] * fDegreeX;
            
            prev = fDegreeZ / fDegreeX;
            fResult = v1 * prev + z1 * (1 - prev);
        }
        else if(fDegreeX < fDegreeZ)
        {
            float prev = afHeight[0] * (1 - fDegreeZ);
            float v1 = prev + afHeight[2] * fDegreeZ;
            float z1 = prev + afHeight[3] * fDegreeZ;

            prev = fDegreeX / fDegreeZ;
            fResult = v1 * (1 - prev) + z1 * prev;
        }
        else
        {
            // On the diagonal both triangles agree, so only corners 0 and 3 are blended.
            fResult = afHeight[0] * (1 - fDegreeZ) + afHeight[3] * fDegreeZ;
        }

        return fResult;
    }
    #endregion

    #region find path.
    /// <summary>
    /// Finds the path.
    /// </summary>
    /// <returns>The path.</returns>
    /// <param name="vPos">Start position.</param>
    /// <param name="vTargetPos">Target position.</param>
    public List<Vector3> FindPath(Vector3 vPos, Vector3 vTargetPos)
    {
        // Heights are dropped so waypoints lie at y 0 and clearance is checked in the XZ plane.
        vPos.y = vTargetPos.y = 0;
        List<Vector3> paths = new List<Vector3>();
        // Without a generated grid the caller gets a single waypoint straight to the target.
        if (m_PathFinder == null) {
            paths.Add(vTargetPos);
            return paths;
        }

        int nStartX, nStartZ;
        CalcPos2Offset(vPos.x, vPos.z, out nStartX, out nStartZ);

        int nEndX, nEndZ;
        CalcPos2Offset(vTargetPos.x, vTargetPos.z, out nEndX, out nEndZ);

        // The end cell is passed before the start cell.
        List<PathFinderFast.PathFinderNode> path = m_PathFinder.FindPath(
            nEndX, nEndZ, nStartX, nStartZ);
        
        if (path == null) {
            // path not found.
            return null;
        }

        // Results with fewer than three nodes become a direct jump to the target.
        if (path.Count < 3) {
            // no way, warp.
            paths.Add(vTargetPos);
            return paths;
        }

        // Line-of-sight smoothing: vSupposition holds the farthest node reachable in a straight
        // line from anchor vPrev; when the next node is not reachable, that candidate is emitted,
        // becomes the anchor, and the same node is retested by stepping i back. Vector3.zero means
        // no candidate, and a blocked node without one is emitted as is. The final node is always
        // emitted.
        Vector3 vPrev = vPos;
        Vector3 vSupposition = vPos;
        Vector3 vCur = Vector3.zero;
        for (int i = 0; i < path.Count; i++)
        {
            CalcOffset2Pos(path[i].X, path[i].Y, out vCur.x, out vCur.z);

            if (CanDirectNode(vPrev, vCur) == true && 
                (i != path.Count - 1))
            {
                vSupposition = vCur;
            }
            else
            {
                if (i == path.Count - 1)
                {
                    // last, end.
                    paths.Add(vCur);
                }
                else if (vSupposition != Vector3.zero)
                {
                    paths.Add(vSupposition);
                    vPrev = vSupposition;
                    vSupposition = Vector3.zero;
                    i--;
                }
                else
                {
                    paths.Add(vCur);
                }
            }
        }

        return paths;
    }

    /// <summary>
    /// Determines whether this instance can direct node the specified vPrev vCur.
    /// </summary>
    /// <returns><c>true</c> if this instance can direct node the specified vPrev vCur; otherwise, <c>false</c>.</returns>
    /// <param name="vPrev">V previous.</param>
    /// <param name="vCur">V current.</param>
    bool CanDirectNode(Vector3 vPrev, Vector3 vCur)
    {
        // Walks from vPrev toward vCur in one-cell steps; a 1.2 unit span with cells of 0.5 gives
        // (int)(1.2 / 0.5) = 2 samples, at 0 and 0.5 units, so the end cell itself is not tested.
        Vector3 vDirect = vCur - vPrev;
        vDirect.y = 0;

        int nRayDivisionCount = (int)(Mathf.Sqrt(vDirect.sqrMagnitude) / mfHeightBlockSize);
        vDirect.Normalize();

        Vector3 vRay = vPrev;
        vDirect *= mfHeightBlockSize;
        int nX, nZ;
        for (int i = 0; i < nRayDivisionCount; i++)
        {
            CalcPos2Offset(vRay.x, vRay.z, out nX, out nZ);
            // Only low-nibble flags block; high-nibble bits alone leave the line clear.
            if ((m_Attribute[nX, nZ] & 0x0F) != 0)
            {
                return false;
            }

            vRay += vDirect;
        }

        return true;
    }

    /// <summary>
    /// Gets the actualX location, return Readonly block attribute.
    /// </summary>
    /// <returns>The attribute.</returns>
    /// <param name="vPos">Position.</param>
    public byte GetAttribute(Vector3 vPos)
    {
        return this.GetAttribute(vPos.x, vPos.z);
    }
    /// <summary>
    /// Gets the attribute.
    /// </summary>
    /// <returns>The attribute.</returns>
    /// <param name="px">Px.</param>
    /// <param name="py">Py.</param>
    public byte GetAttribute(float px, float py)
    {
        // Any failure, such as an index outside the grid or a grid not yet generated, reports 1,
        // the value generation writes for blocked cells.
        try 
        {
            int nX, nZ;
            CalcPos2Offset(px, py, out nX, out nZ);

            return m_Attribute[nX, nZ];
        } catch {
            return 1;
        }
    }
    #endregion

    #region debug draw
    /// <summary>
    /// Draws the block.
    /// </summary>
    public void DrawBlock()
    {
        if (m_Attribute == null)
            return;

        // Recomputes the real grid size with the generation formula, so padding cells are never
        // drawn.
        int nX = (int)((mWorldSize.x + 1) / mfHeightBlockSize);
        int nZ = (int)((mWorldSize.y + 1) / mfHeightBlockSize);

        Vector3 v = Vector3.zero;
        for (int z = 0; z < nZ; z++)
        {
            for (int x = 0; x < nX; x++)
            {
                // Free cells get a flat wire box; cells with only low-nibble flags set draw
                // nothing.
                if (m_Attribute[x, z] == 0)
                {
                    v.x = mOffset.x + (x * mfHeightBlockSize + mfHeightBlockSize / 2);
                    v.z = mOffset.z - (z * mfHeightBlockSize + mfHeightBlockSize / 2);
                    v.y = 0;
                    Gizmos.DrawWireCube(v, new Vector3(mfHeightBlockSize, 1, mfHeightBlockSize));
                }
                else if ((m_Attribute[x, z] & 0xF0) > 0)
                {
                    Matrix4x4 oldMaxtrix = Gizmos.matrix;

                    float fRotation = 0;
                    // The lowest set high-nibble bit picks the angle: 0x10 is 45 degrees, 0x20
                    // 135, 0x40 225, 0x80 315.
                    if ((m_Attribute[x, z] & 0x10) != 0)
                    {
                        fRotation = 45;
                    }
                    else if ((m_Attribute[x, z] & 0x20) != 0)
                    {
                        fRotation = 135;
                    }
                    else if ((m_Attribute[x, z] & 0x40) != 0)
                    {
                        fRotation = 225;
                    }
                    else if ((m_Attribute[x, z] & 0x80) != 0)
                    {
                        fRotation = 315;
                    }
                      
                    v.x = mOffset.x + (x * mfHeightBlockSize + mfHeightBlockSize / 2);
                    v.z = mOffset.z - (z * mfHeightBlockSize + mfHeightBlockSize / 2);
                    v.y = 0;

                    // Scaling local z to 0.01 squashes the box into a thin panel whose width is
                    // the cell diagonal, laid across the cell at that angle.
                    Gizmos.matrix = Matrix4x4.TRS(v, Quaternion.Euler(0, fRotation, 0), 
                        new Vector3(1, 1, 0.01f));
                    float hypotenuse = Mathf.Sqrt(mfHeightBlockSize * mfHeightBlockSize 
                        + mfHeightBlockSize * mfHeightBlockSize);

                    Gizmos.DrawWireCube(Vector3.zero, 
                        new Vector3(hypotenuse, 1, hypotenuse));
                    // Restores the previous gizmo matrix so later gizmo drawing is not rotated.
                    Gizmos.matrix = oldMaxtrix;
                }
            }
        }
    }
    #endregion
}
