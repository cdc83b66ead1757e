/*
 * A test component that builds a TreeMenuController from an inspector-assigned scroller and cell
 * view, reads tree data from a JSON file and loads the root nodes. Awake registers a
 * SystemFileOperation rooted at the streaming assets path before reading, because ReadFile is
 * reached through SimpleContext. Unity calls Awake before Start, so the list is parsed before
 * LoadData uses it.
 */
using EnhancedUI.EnhancedScroller;
using SELBETO;
using SELBETO.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO.Anatomy {
    /// <summary>
    /// 层级菜单测试
    /// </summary>
    public class TreeMenuTest : MonoBehaviour {
        /// <summary>
        /// 层级列表
        /// </summary>
        public EnhancedScroller enhancedScroller;

        /// <summary>
        /// 层级单元
        /// </summary>
        public EnhancedScrollerCellView enhancedScrollerCellView;

        /// <summary>
        /// 层级控制器
        /// </summary>
        private TreeMenuController treeMenuController;

        /// <summary>
        /// 层级结构数据列表
        /// </summary>
        private TreeMenuDataList treeMenuDataList;

        private void Awake() {
            SimpleContext.Regist<IFileOperation>(new SystemFileOperation(PathUtil.GetStreamingAssetsPath()));
            treeMenuController = new TreeMenuController(enhancedScroller, enhancedScrollerCellView);

            string json = SimpleContext.Get<IFileOperation>().ReadFile("Assets/Resources/TreeMenu_Anatomy.json");
            // JsonUtility fills fields by name, so the file's top-level object must match
            // TreeMenuDataList's serialized fields.
            treeMenuDataList = JsonUtility.FromJson<TreeMenuDataList>(json);
            Debug.Log(treeMenuDataList.InfoList.Count);

        }

        void Start() {
            // Only the root nodes are passed. Children are reached through each node's Child list.
            treeMenuController.LoadData(treeMenuDataList.InfoList);
        }


        public void Clear() {
            // This empties the displayed rows, but treeMenuDataList is kept.
            treeMenuController.Clear();
        }
    }


}
