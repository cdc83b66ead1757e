/*
 * Feeds an EnhancedScroller from a SmallList of ThumbData, packing numberOfCellsPerRow items into
 * each scroller cell. The constructor registers this object as the scroller's delegate. LoadData
 * appends items and reloads, after which the scroller asks for the cell count and for each visible
 * cell. Each cell view is recycled from the prefab and given the list and the index of its first
 * item. Clear and Dispose empty both the list and the scroller.
 */
using UnityEngine;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using System;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 缩略图列表
    /// </summary>
    public class ThumbListController : IEnhancedScrollerDelegate, IDisposable
    {
        /// <summary>
        /// 项点击事件
        /// </summary>
        public Action<object> ButtonClickEvent;
        /// <summary>
        /// 项必要数据
        /// </summary>
        private SmallList<ThumbData> thumbDataList = new SmallList<ThumbData>();
        protected EnhancedScroller scroller;
        protected EnhancedScrollerCellView cellViewPrefab;
        /// <summary>
        /// 每个cell,多少个Item
        /// </summary>
        public int numberOfCellsPerRow = 3;

        public ThumbListController(EnhancedScroller _scroller, EnhancedScrollerCellView _cellViewPrefab)
        {
            scroller = _scroller;
            cellViewPrefab = _cellViewPrefab;
            scroller.Delegate = this;
        }

        #region -IEnhancedScrollerDelegate-
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            // Rounds up so a partial last row still gets a cell: 7 items at 3 per row give 3
            // cells.
            return Mathf.CeilToInt((float)thumbDataList.Count / numberOfCellsPerRow);
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Every row is 200 units tall whatever its index.
            return 200f;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            var _cellView = scroller.GetCellView(cellViewPrefab) as ThumbCellView;
            _cellView.controller = this;
            // Example: at 3 per row, dataIndex 2 is named "Cell - 6 to 8" and filled starting from
            // item 6.
            _cellView.name = "Cell - " + (dataIndex * numberOfCellsPerRow).ToString()
               + " to " + ((dataIndex * numberOfCellsPerRow) + numberOfCellsPerRow - 1).ToString();
            _cellView.SetData(ref thumbDataList, dataIndex * numberOfCellsPerRow);
            return _cellView;
        }
        #endregion
        /// <summary>
        /// 加载初始化数据源
        /// </summary>
        /// <param name="_data"></param>
        public void LoadData(List<ThumbData> _data)
        {
            // Items are appended to what is already loaded; call Clear first to replace the list.
            for (int i = 0; i < _data.Count; i++)
            {
                thumbDataList.Add(_data[i]);
            }
            scroller.ReloadData();
        }
        /// <summary>
        /// 清理所有单元
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < thumbDataList.Count; i++)
            {
                thumbDataList[i] = null;
            }
            thumbDataList.Clear();
            scroller.ClearAll();
        }

        #region -Dispose-
        private bool disposedValue;//默认值为false

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                //释放所有托管状态
                Clear();
                ButtonClickEvent = null;
                scroller = null;
                cellViewPrefab = null;
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);//通知垃圾回收器不要调用类的终结器
        }
        #endregion

    }
}
