/*
 * A tree node (TreeMenuData) carries an Id, name, type and value, and a Child list that nests
 * further nodes. TreeMenuCell wraps one node for a displayed row, adding its indent level, index
 * and fold state. The cell holds a reference to the node, so both read the same Child list.
 * TreeMenuDataList stores the root nodes. Views read Child.Count directly, so a leaf should carry
 * an empty list rather than null.
 */
using SELBETO;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace SELBETO.Anatomy {
    /// <summary>
    /// 膜菜单Cell
    /// </summary>
    public class TreeMenuCell : IDisposable {
        /// <summary>
        /// Stored for callers. Nothing in this class reads it.
        /// </summary>
        private int index;

        public int Index {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Indent depth of the row. TreeMenuButtonView multiplies it by 20 for the name and by 15
        /// for the arrow.
        /// </summary>
        private int level;

        public int Level {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// New cells start unfolded.
        /// </summary>
        private bool mIsFold = false;

        /// <summary>
        /// 是否折叠状态
        /// </summary>
        public bool IsFold {
            get { return mIsFold; }
            set { mIsFold = value; }
        }

        /// <summary>
        /// 层级数据
        /// </summary>
        public TreeMenuData treeMenuData;

        public TreeMenuCell() {}

        /// <summary>
        /// Level is set through its property, and Index is left at zero.
        /// </summary>
        public TreeMenuCell(int _level, TreeMenuData _treeMenuData) {
            Level = _level;
            treeMenuData = _treeMenuData;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Disposal only sets the flag. A second call finds it set and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// 层级结构数据
    /// </summary>
    [Serializable]
    public class TreeMenuData {

        /// <summary>
        /// 唯一标识
        /// </summary>
        public string Id;

        /// <summary>
        /// 显示名
        /// </summary>
        public string Name;

        /// <summary>
        /// 内容
        /// </summary>
        public string Content;

        /// <summary>
        /// 类型
        /// </summary>
        public string Type;

        /// <summary>
        /// 值
        /// </summary>
        public string Value;

        /// <summary>
        /// 子节点集合
        /// </summary>
        public List<TreeMenuData> Child;

    }

    /// <summary>
    /// 层级结构集合
    /// </summary>
    [Serializable]
    public class TreeMenuDataList : DataInfoBase<TreeMenuData> {}


}
