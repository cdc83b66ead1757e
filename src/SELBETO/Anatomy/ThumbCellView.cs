/*
 * Fills one scroller cell: each row slot gets the item at startingIndex plus its slot number, or
 * null once that passes the end, e.g. 7 items starting from index 6 give item 6, null, null.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;

namespace SELBETO.Anatomy
{
    public class ThumbCellView : EnhancedScrollerCellView
    {

        public ThumbRowCellView[] rowCellViews;
        public ThumbListController controller;

        /// <summary>
        /// 设置Cell中的Item
        /// </summary>
        public void SetData(ref SmallList<ThumbData> data, int startingIndex)
        {
            for (var i = 0; i < rowCellViews.Length; i++)
            {
                rowCellViews[i].SetData(startingIndex + i < data.Count ? data[(startingIndex + i)] : null);
                rowCellViews[i].controller = controller;
            }
        }
    }
}
