/*
 * Holds one tree menu node: a sort index, a level, a fold flag, a child list, a typed payload and
 * the TreeMenuController that manages the shown rows. Each node starts folded with an empty child
 * list. TreeCellMenuData fixes the payload to IModeData, which TreeButtonView reads for the name
 * and ID. It folds a node by handing its children to the controller for removal.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO.TreeMenu
{
    /// <summary>
    /// 树菜单数据
    /// </summary>
    public class TreeMenuData<T> : ITreeMenuData
    {
        /// <summary>
        /// 排序编号
        /// </summary>
        private int mIndex;

        /// <summary>
        /// 添加动态菜单时候的编号
        /// </summary>
        private int mLevel;

        /// <summary>
        /// 展开
        /// </summary>
        private bool mIsFold;

        /// <summary>
        /// 子MenuList
        /// </summary>
        private List<ITreeMenuData> mChildrenMenuList;

        /// <summary>
        /// 树菜单物体数据
        /// </summary>
        private T mData;

        /// <summary>
        /// 控制器
        /// </summary>
        private TreeMenuController mTreeMenuController;

        /// <summary>
        /// 构造方法
        /// </summary>
        public TreeMenuData()
        {
            mIsFold = true;
            // The ChildrenMenuList setter can later replace this list, even with null; HideChidren
            // accepts a null list.
            mChildrenMenuList = new List<ITreeMenuData>();
        }
        #region 属性

        public int Index
        {
            set
            {
                mIndex = value;
            }
            get
            {
                return mIndex;
            }
        }

        /// <summary>
        /// 添加动态菜单时候的编号
        /// </summary>
        public int Level
        {
           set
            {
                mLevel = value;
            }

            get
            {
                return mLevel;
            }
        }

        public bool IsFold
        {
            set
            {
                mIsFold = value;
            }
            get
            {
                return mIsFold;
            }
        }

        /// <summary>
        /// 子MenuList
        /// </summary>
        public List<ITreeMenuData> ChildrenMenuList
        {
            set
            {
                mChildrenMenuList = value;
            }
            get
            {
                return mChildrenMenuList;
            }
        }
     
        public T Data
        {
            set
            {
                mData = value;
            }

            get
            {
                return mData;
            }
        }


        public TreeMenuController TreeMenuController
        {
             set
            {
                mTreeMenuController = value;
            }
            get
            {
                return mTreeMenuController;
            }
        }



        #endregion
    }

    /// <summary>
    /// 树cell数据
    /// </summary>
    public class TreeCellMenuData : TreeMenuData<IModeData>
    {
        public Sprite Background;
        /// <summary>
        /// Passes the whole direct-child list to the controller in one call. It sets IsFold even
        /// when there are no children, so a leaf or a node with a null list ends folded without
        /// touching the controller.
        /// </summary>
        public void HideChidren()
        {
            if (ChildrenMenuList != null)
            {
                if (ChildrenMenuList.Count > 0)
                {
                    // TreeMenuController must be set whenever children exist; otherwise this call
                    // throws.
                    TreeMenuController.RemoveData(ChildrenMenuList);
                }
            }
            IsFold = true;
        }
    }
}
