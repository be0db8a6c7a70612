/*
 * Draws a flat ribbon that bends from this object toward TargetPosition. Start fills the vertex,
 * triangle and UV arrays, and CreateVertices then wraps them in a Mesh on the MeshFilter. Each
 * Update recomputes only the vertex positions, along a Catmull-Rom curve through the object, a
 * point ahead of it and the target. Triangles and UVs are built once, so m_nOffsetCount and
 * m_nMeshCount must stay fixed after Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class Lightning : MonoBehaviour
{
    Mesh m_Mesh;
    Vector3[] m_Vertices;
    Vector2[] m_UVs;
    int[] m_Indices;
    

    [HideInInspector]
    public Vector3 TargetPosition = Vector3.zero;

    public float WidthSize = 0.4f;

    /// <summary>
    /// Sizes every array: each copy gets (10 + 3) * 2 = 26 vertices in 13 pairs and (10 + 2) * 2 *
    /// 3 = 72 indices, which is 24 triangles.
    /// </summary>
    int m_nOffsetCount = 10;
    public int m_nMeshCount = 1;

    void Start()
    {
        Material material =renderer.material;
        material.SetFloat("_StartSeed",Random.value);

        renderer.material = material;

        TargetPosition = transform.position;

        // m_Mesh is still null here, so this call only fills m_Vertices.
        CalcVertices();
        CalcIndices();
        CalcUV();

        CreateVertices();
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(TargetPosition, 1);
    }
    void Update()
    {
        CalcVertices();
    }

    void CreateVertices()
    {
        m_Mesh = new Mesh();

        m_Mesh.vertices = m_Vertices;
        m_Mesh.triangles = m_Indices;
        m_Mesh.uv = m_UVs;

        GetComponent<MeshFilter>().sharedMesh = m_Mesh;

        m_Mesh.RecalculateBounds();
        m_Mesh.RecalculateNormals();
    }

    // Index 값 계산
    private void CalcIndices()
    {
        // Index, Vertices 계산식

        // Index 값 계산
        int _indexCounts = (m_nOffsetCount + 2) * 2 * 3;
        int _indexStartOffset = (m_nOffsetCount + 3) * 2;

        m_Indices = new int[_indexCounts * m_nMeshCount];

        for (int nMeshIndex = 0; nMeshIndex < m_nMeshCount; ++nMeshIndex)
        {
            int _index0 = _indexStartOffset * nMeshIndex;

            // Treats the block as a triangle strip: triangle i uses vertices i, i + 1 and i + 2,
            // with the winding flipped on even i so all faces agree. For example, i = 0 gives (0,
            // 2, 1), i = 1 gives (1, 2, 3), and i = 23 ends at vertex 25.
            for (int i = 0; i < _indexCounts / 3; i++)
            {
                if (i % 2 == 1)
                {
                    m_Indices[_indexCounts * nMeshIndex + i * 3] = _index0;
                    m_Indices[_indexCounts * nMeshIndex + i * 3 + 1] = _index0 + 1;
                    m_Indices[_indexCounts * nMeshIndex + i * 3 + 2] = _index0 + 2;
                }
                else
                {
                    m_Indices[_indexCounts * nMeshIndex + i * 3 + 0] = _index0 + 0;
                    m_Indices[_indexCounts * nMeshIndex + i * 3 + 1] = _index0 + 2;
                    m_Indices[_indexCounts * nMeshIndex + i * 3 + 2] = _index0 + 1;
                }

                _index0++;
            }
        }
    }

    private void CalcUV()
    {
        int _arrayLengh = (m_nOffsetCount + 3) * 2;

        m_UVs = new Vector2[_arrayLengh * m_nMeshCount];
        Vector2 _uv = Vector2.zero;

        for (int _deltaCurveIdx = 0; _deltaCurveIdx < m_nMeshCount; ++_deltaCurveIdx)
        {
            for (int i = 0; i < _arrayLengh / 2; i++)
            {
                _uv.x = _deltaCurveIdx % 4 < 2 ? 1 : 0;
                
                // v = i / 12 runs from 0 at the first pair to 1 at the 13th; odd copies run it the
                // other way.
                if (_deltaCurveIdx % 2 == 0) _uv.y = 1.0f / (m_nOffsetCount + 2) * i;
                else _uv.y = 1.0f - 1.0f / (m_nOffsetCount + 2) * i;

                m_UVs[_arrayLengh * _deltaCurveIdx + i * 2] = _uv;

                _uv.x = _deltaCurveIdx % 4 < 2 ? 0 : 1;

                m_UVs[_arrayLengh * _deltaCurveIdx + (i * 2 + 1)] = _uv;
            }
        }
    }

    // Vertices 값 계산
    private void CalcVertices()
    {
        Vector3 _componentVec = TargetPosition - transform.position;
        float _nDist = Mathf.Sqrt(_componentVec.sqrMagnitude);
        // The middle control point sits half the target distance along forward: a target 10 units
        // away puts it 5 units ahead, so the curve leaves forward before bending to the target.
        Vector3 _deltaCurvePointForward = transform.position + transform.forward * (_nDist / 2) ;

        //count값은 반으로 나누어서 넘겨준다
        IEnumerable<Vector3> _enumVertices = Interpolate.NewCatmullRom(new List<Vector3>(){transform.position,_deltaCurvePointForward,TargetPosition }.ToArray(), m_nOffsetCount/2, false);

        // Vertices 계산
        int _counts = (m_nOffsetCount + 3) * 2;

        if (m_Vertices == null)
        {
            m_Vertices = new Vector3[_counts * m_nMeshCount];
        }

        Vector3 _prevPosition = Vector3.zero;
        Vector3 _tempDir = transform.forward;
        Vector3 _tempRight = Vector3.zero;
        MeshRenderer _nTest = gameObject.GetComponent<MeshRenderer>();

        for (int curvePosIdx = 0; curvePosIdx < m_nMeshCount; ++curvePosIdx)
        {
            int i = 0;

            // Writes two vertices per curve point, at 2i and 2i + 1, so a 26-vertex block fits 13
            // points.
            foreach (Vector3 _position in _enumVertices)
            {
                //시작점말고는  계산
                if(i>0)
                {
                    _tempDir = (_position - _prevPosition).normalized ; 
                }

                // Vertices 구하기
                _tempRight = Vector3.Cross(_tempDir, Vector3.up);
                // The side vector is not normalized; its length is the sine of the step's angle to
                // up, so a level step gives WidthSize on each side and a vertical step gives zero
                // width.
                m_Vertices[_counts * curvePosIdx + i * 2] = _position + (_tempRight * WidthSize) - transform.position;
                m_Vertices[_counts * curvePosIdx + (i * 2 + 1)] = _position + (_tempRight * (-WidthSize)) - transform.position;
                // The Vector3 becomes a Vector4 with w = 0, so the matrix applies only rotation
                // and scale, which is why the position was subtracted first.
                m_Vertices[_counts * curvePosIdx + i * 2] =  _nTest.worldToLocalMatrix*m_Vertices[_counts * curvePosIdx + i * 2];
                m_Vertices[_counts * curvePosIdx + (i * 2 + 1)] =   _nTest.worldToLocalMatrix*m_Vertices[_counts * curvePosIdx + (i * 2 + 1)];

                _prevPosition = _position;
                i++;
            }

            // 메쉬 갱신
            if (m_Mesh != null && m_Vertices != null)
            {
                m_Mesh.vertices = m_Vertices;
            }
        }
    }
}
