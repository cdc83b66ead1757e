/*
 * Builds a GameObject named "Cone" that holds the side surface of a cone or truncated cone along
 * +Z, with no end caps. The mesh has two vertex rings: the top ring of radius pRadiusTop at z=0
 * and the bottom ring at z=length. Which radius is zero selects one of three triangle layouts. The
 * wall flags are fixed to outer-only, and the method attaches a MeshFilter, a MeshRenderer and,
 * optionally, a MeshCollider sharing the mesh.
 */
using UnityEngine;

namespace SELBETO
{
    public class MeshCreator
    {
        /// <summary>
        /// 生成圆锥体
        /// </summary>
        /// <param name="_numVertices">侧面顶点数</param>
        /// <param name="_radiusTop">上表面半径</param>
        /// <param name="_radiusBottom">下表面半径</param>
        /// <param name="_length">锥体长度</param>
        /// <param name="_openingAngle">开角</param>
        /// <param name="_addCollider">是否生成碰撞器</param>
        /// <returns></returns>
        public static GameObject CreateCone(int _numVertices = 10,
            float _radiusTop = 0, float _radiusBottom = 1, float _length = 10,
            float _openingAngle = 30, bool _addCollider = true)
        {
            var pNumVertices = _numVertices;
            var pRadiusTop = _radiusTop;
            var pRadiusBottom = _radiusBottom;
            var pLength = _length;
            var pOpeningAngle = _openingAngle;
            var pWallIn = false;
            var pWallOut = true;
            var pHasCollider = _addCollider;
            var pObject = new GameObject("Cone");

            // An opening angle strictly between 0 and 90 overrides both radius arguments. With the
            // defaults (30°, length 10), top becomes 0 and bottom becomes 10·tan30° ≈ 5.77. Pass 0
            // or any value of 90 or more to use _radiusTop and _radiusBottom.
            if (pOpeningAngle > 0 && pOpeningAngle < 90)
            {
                pRadiusTop = 0;
                pRadiusBottom = pLength * Mathf.Tan(pOpeningAngle * Mathf.PI / 180);
            }

            // The mesh name records the vertex count, radii, length (twice) and the wall flags.
            var pName = pObject.name +
                        "_ConeMeshF" +
                        (pNumVertices) + "_" +
                        "R_" + pRadiusTop + "_" +
                        "R_" + pRadiusBottom + "_" +
                        "L_" + pLength + "_" +
                        "L_" + pLength +
                        (pWallIn ? "_WallIn" : "") +
                        (pWallOut ? "_WallOut" : "");
            var pMesh = new Mesh();

            if (pMesh != null)
            {
                pMesh = new Mesh();
                pMesh.Clear();
                pMesh.name = pName;
                // pMeshSide counts the enabled walls, which is 1 here, so each array holds 2·n
                // entries: 20 for n=10.
                var pMeshSide = (pWallIn ? 1 : 0) + (pWallOut ? 1 : 0);
                // pMeshWall is the index offset of the inner-wall copies. It is 2·n only when both
                // walls are on; otherwise it is 0, and a lone inner wall reuses the first 2·n
                // slots.
                var pMeshWall = (pWallIn && pWallOut) ? (2 * pNumVertices) : 0;
                var pVertices = new Vector3[2 * pMeshSide * pNumVertices];
                var pNormals = new Vector3[2 * pMeshSide * pNumVertices];
                var pUV = new Vector2[2 * pMeshSide * pNumVertices];
                // The slope angle gives the normal's parts: cos for the radial part and −sin for
                // z. For top 0, bottom 5.77 and length 10, atan(0.577) = 30°, so each normal is
                // 0.866 outward and −0.5 along z.
                var pMeshAngle = Mathf.Atan((pRadiusBottom - pRadiusTop) / pLength);
                var pAngle = Mathf.Sin(pMeshAngle);
                var pAngle2 = Mathf.Cos(pMeshAngle);
                // 顶点信息
                for (var i = 0; i < pNumVertices; i++)
                {
                    // The names are swapped: pCosDelta holds the sine and pSinDelta the cosine, so
                    // each vertex lies at x = r·cos, y = r·sin.
                    var pDelta = 2.0f * Mathf.PI * i / pNumVertices;
                    var pCosDelta = Mathf.Sin(pDelta);
                    var pSinDelta = Mathf.Cos(pDelta);
                    var pDeltaNext = 2.0f * Mathf.PI * (i + 1) / pNumVertices;
                    var pCosDeltaNext = Mathf.Sin(pDeltaNext);
                    var pSinDeltaNext = Mathf.Cos(pDeltaNext);

                    // Top-ring vertex i sits at index i and bottom-ring vertex i at n+i. No seam
                    // vertex is duplicated, so the triangle code closes the ring by wrapping the
                    // index.
                    pVertices[0 + i] = new Vector3(pRadiusTop * pSinDelta, pRadiusTop * pCosDelta, 0f);
                    pVertices[pNumVertices + i] = new Vector3(pRadiusBottom * pSinDelta, pRadiusBottom * pCosDelta, pLength);

                    // At zero radius all vertices of that ring meet at the apex, and the normal
                    // uses the direction of step i+1 instead of i.
                    if (pRadiusTop == 0f)
                        pNormals[0 + i] = new Vector3(pSinDeltaNext * pAngle2, pCosDeltaNext * pAngle2, -pAngle);
                    else
                        pNormals[0 + i] = new Vector3(pSinDelta * pAngle2, pCosDelta * pAngle2, -pAngle);

                    if (pRadiusBottom == 0f)
                        pNormals[pNumVertices + i] = new Vector3(pSinDeltaNext * pAngle2, pCosDeltaNext * pAngle2, -pAngle);
                    else
                        pNormals[pNumVertices + i] = new Vector3(pSinDelta * pAngle2, pCosDelta * pAngle2, -pAngle);

                    // The top ring spans u 0–0.5 and the bottom ring u 0.5–1, both at v = 0.5; for
                    // n=10, i=2 gives u 0.1 and 0.6.
                    pUV[i] = new Vector2(0.5f * i / pNumVertices, 0.5f);
                    pUV[pNumVertices + i] = new Vector2(0.5f + 0.5f * i / pNumVertices, 0.5f);

                    // Only with both walls are positions and UVs copied into the second half of
                    // the arrays, so the inner wall has its own vertices.
                    if (pWallIn && pWallOut)
                    {
                        pVertices[0 + i + pNumVertices * 2] = pVertices[0 + i];
                        pVertices[pNumVertices + i + pNumVertices * 2] = pVertices[pNumVertices + i];
                        pUV[0 + i + pNumVertices * 2] = pUV[0 + i];
                        pUV[pNumVertices + i + pNumVertices * 2] = pUV[pNumVertices + i];
                    }

                    if (pWallIn)
                    {
                        // Inner-wall normals are the outer normals negated, so that wall is lit
                        // from inside.
                        pNormals[0 + i + pMeshWall] = -pNormals[0 + i];
                        pNormals[0 + i + pNumVertices + pMeshWall] = -pNormals[0 + i + pNumVertices];
                    }
                }

                pMesh.vertices = pVertices;
                pMesh.normals = pNormals;
                pMesh.uv = pUV;
                // 三角面信息。依次逆时针为一个朝向的三角面，其中v代表上一层顶点数，v1代表下一层顶点数。如果是椎体，有一个顶点数为0
                var i2 = 0;

                // With the apex on the top ring, each segment is one triangle, giving
                // n·3·pMeshSide indices.
                if (pRadiusTop == 0) //上顶点数为0
                {
                    var pIndicesCirclePyramid = new int[pNumVertices * 3 * pMeshSide];

                    if (pWallOut)
                        for (var i = 0; i < pNumVertices; i++)
                        {
                            // The outer triangle is (bottom i, apex i, bottom i+1), and the last
                            // segment wraps to index n. For n=10, i=9 this gives (19, 9, 10).
                            pIndicesCirclePyramid[i2++] = (0 + i) + pNumVertices;
                            pIndicesCirclePyramid[i2++] = (0 + i);

                            if (i == pNumVertices - 1)
                                pIndicesCirclePyramid[i2++] = (0 + pNumVertices);
                            else
                                pIndicesCirclePyramid[i2++] = (0 + 1 + i + pNumVertices);
                        }

                    if (pWallIn)
                        for (var i = pMeshWall; i < (pNumVertices + pMeshWall); i++)
                        {
                            pIndicesCirclePyramid[i2++] = (0 + i);
                            pIndicesCirclePyramid[i2++] = (0 + i) + pNumVertices;

                            if (i == pNumVertices - 1 + pMeshWall)
                                pIndicesCirclePyramid[i2++] = (pNumVertices + pMeshWall);
                            else
                                pIndicesCirclePyramid[i2++] = (0 + 1 + i + pNumVertices);
                        }

                    pMesh.triangles = pIndicesCirclePyramid;
                }
                else if (pRadiusBottom == 0) //下顶点数为0
                {
                    // With the apex on the bottom ring, the triangle is (top i+1, top i, apex i),
                    // and the last segment wraps to top index 0.
                    var pIndicesCirclePyramid = new int[pNumVertices * 3 * pMeshSide];

                    if (pWallOut)
                        for (var i = 0; i < pNumVertices; i++)
                        {
                            if (i == pNumVertices - 1)
                                pIndicesCirclePyramid[i2++] = (0);
                            else
                                pIndicesCirclePyramid[i2++] = (0 + 1 + i);

                            pIndicesCirclePyramid[i2++] = (0 + i);
                            pIndicesCirclePyramid[i2++] = (0 + i) + pNumVertices;
                        }

                    if (pWallIn)
                        for (var i = pMeshWall; i < (pNumVertices + pMeshWall); i++)
                        {
                            if (i == pNumVertices - 1 + pMeshWall)
                                pIndicesCirclePyramid[i2++] = pMeshWall;
                            else
                                pIndicesCirclePyramid[i2++] = (0 + 1 + i);

                            pIndicesCirclePyramid[i2++] = (0 + i);
                            pIndicesCirclePyramid[i2++] = (0 + i) + pNumVertices;
                        }


                    pMesh.triangles = pIndicesCirclePyramid;
                }
                else
                {
                    // With both radii nonzero, each segment is a quad split into two triangles, so
                    // there are 6 indices per segment.
                    var pIndicesCirclePyramid = new int[pNumVertices * 6 * pMeshSide];

                    if (pWallOut)
                    {
                        for (var i = 0; i < pNumVertices; i++)
                        {
                            var ipn = (i + 1);

                            // ipn wraps to close the ring. For n=10, i=9 it gives triangles (9, 0,
                            // 19) and (10, 19, 0).
                            if (ipn == pNumVertices)
                                ipn = 0;

                            pIndicesCirclePyramid[i2++] = (i);
                            pIndicesCirclePyramid[i2++] = (ipn);
                            pIndicesCirclePyramid[i2++] = (i) + pNumVertices;

                            pIndicesCirclePyramid[i2++] = (ipn) + pNumVertices;
                            pIndicesCirclePyramid[i2++] = (i) + pNumVertices;
                            pIndicesCirclePyramid[i2++] = (ipn);
                        }
                    }

                    if (pWallIn)
                    {
                        for (var i = pMeshWall; i < (pNumVertices + pMeshWall); i++)
                        {
                            var ipn = (i + 1);

                            // The inner ring wraps to pMeshWall instead of 0, because its vertices
                            // start at that offset.
                            if (ipn == pNumVertices + pMeshWall)
                                ipn = pMeshWall;

                            // The index order is reversed from the outer wall so these faces point
                            // inward.
                            pIndicesCirclePyramid[i2++] = (ipn);
                            pIndicesCirclePyramid[i2++] = (i);
                            pIndicesCirclePyramid[i2++] = (i) + pNumVertices;

                            pIndicesCirclePyramid[i2++] = (i) + pNumVertices;
                            pIndicesCirclePyramid[i2++] = (ipn) + pNumVertices;
                            pIndicesCirclePyramid[i2++] = (ipn);
                        }
                    }

                    pMesh.triangles = pIndicesCirclePyramid;
                }
            }

            var pMeshFilter = pObject.AddComponent<MeshFilter>();
            pMeshFilter.mesh = pMesh;
            pObject.AddComponent<MeshRenderer>();

            if (pHasCollider)
            {
                var pMeshCollider = pObject.AddComponent<MeshCollider>();
                // Reading sharedMesh hands the collider the same mesh object that was just
                // assigned to the filter.
                pMeshCollider.sharedMesh = pMeshFilter.sharedMesh;
            }

            return pObject;
        }
    }
}
