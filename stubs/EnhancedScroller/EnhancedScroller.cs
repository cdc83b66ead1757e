// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller: EnhancedScroller, EnhancedScrollerCellView,
// IEnhancedScrollerDelegate, ScrollerScrollingChangedDelegate): ReloadData asks the delegate for the number and
// sizes of the cells and builds the cells in view (all of them while the view has no size) under the scroll
// rect's content; GetCellView reuses a recycled cell of the same identifier or instantiates the prefab.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        // 同一标识的单元可以回收再用
        public string cellIdentifier;

        [NonSerialized] internal int cellIndex;
        [NonSerialized] internal int dataIndex;
        [NonSerialized] public bool active;
    }

    [RequireComponent(typeof(ScrollRect))]
    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum
        {
            Vertical,
            Horizontal
        }

        public ScrollDirectionEnum scrollDirection;
        public float spacing;

        /// <summary>
        /// Never invoked in this stub; EnhancedScroller calls it with true when scrolling starts
        /// and with false when it stops.
        /// </summary>
        public ScrollerScrollingChangedDelegate scrollerScrollingChanged;

        private ScrollRect _scrollRect;
        private RectTransform _scrollRectTransform;
        private RectTransform _container;
        private RectTransform _recycledCellViewContainer;
        private IEnhancedScrollerDelegate _delegate;
        private bool _reloadData;
        private float _scrollPosition;
        private readonly List<float> _cellViewSizeArray = new List<float>();
        private readonly List<float> _cellViewOffsetArray = new List<float>();
        private readonly SmallList<EnhancedScrollerCellView> _activeCellViews = new SmallList<EnhancedScrollerCellView>();
        private readonly SmallList<EnhancedScrollerCellView> _recycledCellViews = new SmallList<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate
        {
            get { return _delegate; }
            set
            {
                _delegate = value;
                _reloadData = true;
            }
        }

        public ScrollRect ScrollRect
        {
            get
            {
                Init();
                return _scrollRect;
            }
        }

        // 可视区域的尺寸
        public float ScrollRectSize
        {
            get
            {
                Init();
                if (_scrollRectTransform == null)
                    return 0;
                return scrollDirection == ScrollDirectionEnum.Vertical ? _scrollRectTransform.rect.height : _scrollRectTransform.rect.width;
            }
        }

        private float TotalSize
        {
            get
            {
                int n = _cellViewSizeArray.Count;
                return n == 0 ? 0 : _cellViewOffsetArray[n - 1] + _cellViewSizeArray[n - 1];
            }
        }

        private float ScrollSize
        {
            get { return Math.Max(0, TotalSize - ScrollRectSize); }
        }

        private void Init()
        {
            if (_scrollRect != null)
                return;
            _scrollRect = GetComponent<ScrollRect>();
            if (_scrollRect == null)
                _scrollRect = gameObject.AddComponent<ScrollRect>();
            _scrollRectTransform = _scrollRect.transform as RectTransform;
            if (_scrollRectTransform == null)
                _scrollRectTransform = _scrollRect.gameObject.AddComponent<RectTransform>();

            _container = _scrollRect.content;
            if (_container == null)
            {
                GameObject go = new GameObject("Container");
                _container = go.AddComponent<RectTransform>();
                _container.SetParent(_scrollRectTransform);
                _scrollRect.content = _container;
            }

            GameObject recycled = new GameObject("Recycled Cells");
            _recycledCellViewContainer = recycled.AddComponent<RectTransform>();
            _recycledCellViewContainer.SetParent(_scrollRectTransform);
            recycled.SetActive(false);
        }

        private void Awake()
        {
            Init();
        }

        private void Update()
        {
            if (_reloadData)
                ReloadData();
        }

        public void ReloadData(float scrollPositionFactor = 0)
        {
            Init();
            _reloadData = false;
            RecycleAllCells();
            if (_delegate != null)
                Resize();
            _scrollPosition = Mathf.Clamp(scrollPositionFactor * ScrollSize, 0, ScrollSize);
            SetContentPosition();
            // Cells are built only here, on a reload; EnhancedScroller adds and recycles cells as
            // the view scrolls, but this stub never updates them when the scroll position changes.
            ResetVisibleCellViews();
        }

        // 取得一个单元：先用回收的同标识单元，没有就实例化预制体
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            Init();
            EnhancedScrollerCellView cellView = GetRecycledCellView(cellPrefab);
            if (cellView == null)
            {
                GameObject go = Instantiate(cellPrefab.gameObject);
                cellView = go.GetComponent<EnhancedScrollerCellView>();
                cellView.transform.SetParent(_container);
            }
            else
            {
                cellView.transform.SetParent(_container);
            }
            return cellView;
        }

        public void ClearAll()
        {
            ClearActive();
            ClearRecycled();
        }

        private void ClearActive()
        {
            for (int i = 0; i < _activeCellViews.Count; i++)
            {
                if (_activeCellViews[i] != null)
                    DestroyImmediate(_activeCellViews[i].gameObject);
            }
            _activeCellViews.Clear();
        }

        private void ClearRecycled()
        {
            for (int i = 0; i < _recycledCellViews.Count; i++)
            {
                if (_recycledCellViews[i] != null)
                    DestroyImmediate(_recycledCellViews[i].gameObject);
            }
            _recycledCellViews.Clear();
        }

        private EnhancedScrollerCellView GetRecycledCellView(EnhancedScrollerCellView cellPrefab)
        {
            for (int i = 0; i < _recycledCellViews.Count; i++)
            {
                EnhancedScrollerCellView cv = _recycledCellViews[i];
                if (cv != null && cv.cellIdentifier == cellPrefab.cellIdentifier)
                {
                    _recycledCellViews.RemoveAt(i);
                    return cv;
                }
            }
            return null;
        }

        private void Resize()
        {
            _cellViewSizeArray.Clear();
            _cellViewOffsetArray.Clear();
            int count = _delegate.GetNumberOfCells(this);
            float offset = 0;
            for (int i = 0; i < count; i++)
            {
                float size = _delegate.GetCellViewSize(this, i);
                _cellViewOffsetArray.Add(offset);
                _cellViewSizeArray.Add(size);
                offset += size + (i < count - 1 ? spacing : 0);
            }

            // 内容的尺寸等于全部单元的尺寸
            Vector2 sizeDelta = _container.sizeDelta;
            if (scrollDirection == ScrollDirectionEnum.Vertical)
                _container.sizeDelta = new Vector2(sizeDelta.x, TotalSize);
            else
                _container.sizeDelta = new Vector2(TotalSize, sizeDelta.y);
        }

        private void SetContentPosition()
        {
            Vector2 pos = _container.anchoredPosition;
            if (scrollDirection == ScrollDirectionEnum.Vertical)
                _container.anchoredPosition = new Vector2(pos.x, _scrollPosition);
            else
                _container.anchoredPosition = new Vector2(-_scrollPosition, pos.y);
        }

        private void RecycleAllCells()
        {
            while (_activeCellViews.Count > 0)
                RecycleCell(_activeCellViews[0]);
        }

        private void RecycleCell(EnhancedScrollerCellView cellView)
        {
            for (int i = 0; i < _activeCellViews.Count; i++)
            {
                if (ReferenceEquals(_activeCellViews[i], cellView))
                {
                    _activeCellViews.RemoveAt(i);
                    break;
                }
            }
            if (cellView == null)
                return;
            _recycledCellViews.Add(cellView);
            cellView.transform.SetParent(_recycledCellViewContainer);
            cellView.dataIndex = 0;
            cellView.cellIndex = 0;
            cellView.active = false;
        }

        // 建出可视范围内的单元；可视区域没有尺寸时全部建出
        private void ResetVisibleCellViews()
        {
            if (_delegate == null)
                return;
            int count = _cellViewSizeArray.Count;
            float viewSize = ScrollRectSize;
            for (int i = 0; i < count; i++)
            {
                if (viewSize > 0)
                {
                    float start = _cellViewOffsetArray[i];
                    float end = start + _cellViewSizeArray[i];
                    if (end < _scrollPosition || start > _scrollPosition + viewSize)
                        continue;
                }
                AddCellView(i);
            }
        }

        private void AddCellView(int dataIndex)
        {
            // The same index is passed as data index and cell index; in EnhancedScroller these
            // differ only when looping, which this stub does not support.
            EnhancedScrollerCellView cellView = _delegate.GetCellView(this, dataIndex, dataIndex);
            if (cellView == null)
                return;
            cellView.cellIndex = dataIndex;
            cellView.dataIndex = dataIndex;
            cellView.active = true;
            cellView.transform.SetParent(_container);
            cellView.transform.SetAsLastSibling();
            // Cells are placed by setting anchoredPosition to their stored offset;
            // EnhancedScroller instead lays them out in a vertical or horizontal layout group,
            // with padder elements before and after the visible cells.
            RectTransform rt = cellView.transform as RectTransform;
            if (rt != null)
            {
                if (scrollDirection == ScrollDirectionEnum.Vertical)
                    rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -_cellViewOffsetArray[dataIndex]);
                else
                    rt.anchoredPosition = new Vector2(_cellViewOffsetArray[dataIndex], rt.anchoredPosition.y);
            }
            _activeCellViews.Add(cellView);
        }
    }
}
