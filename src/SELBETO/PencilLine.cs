/*
 * MonoBehaviour that keeps a list of world-space points in step with the LineRenderer on the same
 * object, adding or moving points one at a time. Width and material are passed straight to the
 * renderer. The color and sorting setters only store their values in fields of this component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 一笔画线：按点画在LineRenderer上
    /// </summary>
    public class PencilLine : MonoBehaviour
    {
        /// <summary>
        /// 线上的点（世界坐标）
        /// </summary>
        public List<Vector3> points = new List<Vector3>();

        /// <summary>
        /// 是否生成画线
        /// </summary>
        public bool createPaintLines;

        private LineRenderer mLineRenderer;
        private Color lineColor = Color.black;
        private Gradient lineGradient;
        private int sortingOrder;

        /// <summary>
        /// 物体上的LineRenderer，没有时加一个
        /// </summary>
        public LineRenderer lineRenderer
        {
            get
            {
                // Caches the first lookup; a component is added only when the object has none, so
                // repeated reads return the same renderer.
                if (mLineRenderer == null)
                {
                    mLineRenderer = GetComponent<LineRenderer>();
                    if (mLineRenderer == null)
                    {
                        mLineRenderer = gameObject.AddComponent<LineRenderer>();
                    }
                }
                return mLineRenderer;
            }
        }

        public void AddPoint(Vector3 _point)
        {
            points.Add(_point);
            // positionCount must grow first because SetPosition accepts only indices below it;
            // only the new last index is written.
            lineRenderer.positionCount = points.Count;
            lineRenderer.SetPosition(points.Count - 1, _point);
        }

        public int GetPointsCount()
        {
            return points.Count;
        }

        /// <summary>
        /// 移动最后一个点（画箭头时），没有点时加一个
        /// </summary>
        public void MoveLineEndPointPosition(Vector3 _point)
        {
            if (points.Count == 0)
            {
                AddPoint(_point);
                return;
            }
            // Overwrites both copies of the last point so the list and the renderer stay matched;
            // the count stays the same.
            points[points.Count - 1] = _point;
            lineRenderer.SetPosition(points.Count - 1, _point);
        }

        public void SetWidth(float _start, float _end)
        {
            lineRenderer.startWidth = _start;
            lineRenderer.endWidth = _end;
        }

        public void SetMaterial(Material _material)
        {
            lineRenderer.material = _material;
        }

        public void SetColor(Color _color)
        {
            lineColor = _color;
            // A plain color drops any gradient set earlier; setting a gradient leaves lineColor as
            // it was.
            lineGradient = null;
        }

        public void SetColor(Gradient _gradient)
        {
            lineGradient = _gradient;
        }

        public void SetSortingOrder(int _order)
        {
            sortingOrder = _order;
        }
    }
}
