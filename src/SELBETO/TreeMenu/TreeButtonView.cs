/*
 * Scroller cell for one tree menu node. Awake wires the Button's click to RegistButtonEvent, a
 * hook that does nothing here and is overridden by subclasses. SetData copies the node's index,
 * name and ID from the bound data.
 */
using EnhancedUI.EnhancedScroller;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SELBETO.TreeMenu
{
    /// <summary>
    /// 节点单元格
    /// </summary>
    public class TreeButtonView : EnhancedScrollerCellView, ITreeButtonView
    {
        protected Button button;

        /// <summary>
        /// 数据排序号
        /// </summary>
        protected int Index;

        /// <summary>
        /// 数据ID
        /// </summary>
        protected string ID;

        /// <summary>
        /// 数据名称
        /// </summary>
        protected string Name;

        /// <summary>
        /// 树节点数据
        /// </summary>
        protected TreeCellMenuData TreeViewData;

        private bool isFold;

        public TreeButtonView()
        {
            isFold = true;
        }

        protected virtual void Awake()
        {
            // The Button must sit on the same GameObject; otherwise GetComponent gives null and
            // AddListener throws.
            button = GetComponent<Button>();
            //添加點擊按鈕事件
            button.onClick.AddListener(()=> {
                RegistButtonEvent();
            });
        }      
        protected virtual void OnDestroy()
        {
            // Removes every click listener on the button, including any added outside this class.
            button.onClick.RemoveAllListeners();
        }

        #region 绑定数据
        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="_data"></param>
        public virtual void SetData(ITreeMenuData _data)
        {
            // The data must be a TreeCellMenuData with non-null Data; any other type becomes null
            // through the as cast, and the next line throws.
            TreeViewData = _data as TreeCellMenuData;
            Index = TreeViewData.Index;
            Name = TreeViewData.Data.Name;
            ID = TreeViewData.Data.ID;
        }

        #endregion

        protected virtual void RegistButtonEvent()
        {

        }
    }
}
