/*
 * Drives a virtualised tree menu on an EnhancedScroller by keeping the visible rows as one flat
 * list of cells, with each cell's Level giving its depth and its Index giving its current
 * position. Expanding a row inserts its children right after it, and collapsing removes all of its
 * descendants; both then renumber every row and make the scroller rebuild its views. dicMenuData
 * records which parent ids are currently expanded and which cells were inserted for them. A static
 * dictionary of button names to flags is shared by every instance and is used with the active
 * button views to work out which rows look selected, including when a scene model is clicked.
 */
using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO.Anatomy {
    /// <summary>
    /// 层级按钮控制
    /// </summary>
    public class TreeMenuController : IEnhancedScrollerDelegate , IDisposable {
        /// <summary>
        /// 层级按钮点击事件
        /// </summary>
        public Action<System.Object> ButtonClickEvent;

        /// <summary>
        /// The visible rows in display order; position i in this list is the row the scroller asks
        /// for as dataIndex i.
        /// </summary>
        private SimpleList<TreeMenuCell> menuCellList = new SimpleList<TreeMenuCell>();

        /// <summary>
        /// 父节点所对应的子节点数据集合
        /// </summary>
        private Dictionary<string, List<TreeMenuCell>> dicMenuData = new Dictionary<string, List<TreeMenuCell>>();

        /// <summary>
        /// 层级ScrollView
        /// </summary>
        public EnhancedScroller scroller;

        /// <summary>
        /// 层级Scroll预设
        /// </summary>
        public EnhancedScrollerCellView CellViewPrefab;

        public TreeMenuController(EnhancedScroller _scroller, EnhancedScrollerCellView _cellViewPrefab) {
            scroller = _scroller;
            // Registering as the delegate makes the scroller call back GetNumberOfCells,
            // GetCellViewSize and GetCellView whenever it reloads.
            scroller.Delegate = this;
            CellViewPrefab = _cellViewPrefab;
            
        }
        /// <summary>
        /// 点击频道按钮名字的集合
        /// </summary>
        public static Dictionary<string, bool> curClickModelSelectedButtonName = new Dictionary<string, bool>();

        /// <summary>
        /// 获得对应的层级View
        /// </summary>
        /// <param name="scroller"></param>
        /// <param name="dataIndex"></param>
        /// <param name="cellIndex"></param>
        /// <returns></returns>
        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
            // The scroller hands back a recycled view when it has one, so every field the row
            // shows must be set again below.
            TreeMenuButtonView cellView = scroller.GetCellView(CellViewPrefab) as TreeMenuButtonView;
            cellView.controller = this;
            // Named by its data's id, which the selection is kept under, so a selected row stays
            // selected when rows above it are inserted or removed.
            cellView.name = "Cell_" + menuCellList[dataIndex].treeMenuData.Id;
            // Index is written again here so the cell's position matches the row it is drawn in,
            // even after inserts or removals.
            menuCellList[dataIndex].Index = dataIndex;
            cellView.SetData(menuCellList[dataIndex]);
            return cellView;
        }

        /// <summary>
        /// 获得层级View的尺寸
        /// </summary>
        /// <param name="scroller"></param>
        /// <param name="dataIndex"></param>
        /// <returns></returns>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
            // Every row is a fixed 45 units tall, whatever its level or content.
            return 45;
        }

        /// <summary>
        /// 获得总cell数量
        /// </summary>
        /// <param name="scroller"></param>
        /// <returns></returns>
        public int GetNumberOfCells(EnhancedScroller scroller) {
            return menuCellList.Count;
        }

        /// <summary>
        /// 通过ID获得对应数据所在列表的比例
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public float GetRatioBy(string id, out int index) {
            // If no id matches, index stays 0 and the ratio is 0, the same result as a match on
            // the first row.
            index = 0;
            for (int i = 0; i < menuCellList.Count; i++) {
                Debug.Log(menuCellList[i].treeMenuData.Id+"==sadf=="+id);
                if (menuCellList[i].treeMenuData.Id.Equals(id)) {
                    Debug.Log(menuCellList[i].treeMenuData.Id + "==dfds==" + id);
                    index = i;
                    break;
                }
            }
            // Float division of the row index by the row count; for example, a match at index 3 of
            // 12 rows gives 0.25. With an empty list this is 0/0, which gives NaN.
            return (float)index / menuCellList.Count;
        }

         /// <summary>
        /// 从数据源加载到当前层级列表中
        /// </summary>
        /// <param name="_dat"></param>
        public void LoadData(List<TreeMenuData> _dat) {
            // New top-level rows are appended after any rows already in the list; the list is not
            // cleared first.
            for (int i = 0; i < _dat.Count; i++) {
                TreeMenuCell cell = new TreeMenuCell();
                cell.Index = i;
                cell.Level = 0;
                cell.treeMenuData = _dat[i];
                menuCellList.Add(cell);
            }

            // Renumbering the whole list keeps each Index equal to its position, which InsertData
            // needs to work out where children go.
            for (int i = 0; i < menuCellList.Count; i++) {
                menuCellList[i].Index = i;
            }
            // ClearAll followed by ReloadData drops the existing views and rebuilds them from the
            // updated list and counts.
            scroller.ClearAll();
            scroller.ReloadData();
        }

        /// <summary>
        /// 获得数据
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public TreeMenuCell GetData(int index) {
            // An index at or past the end returns null instead of throwing.
            if (menuCellList.Count > index) {
                return menuCellList[index];
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// 插入子节点数据
        /// </summary>
        /// <param name="_cellDat"></param>
        public void InsertData(TreeMenuCell _cellDat) {
            //上一级ID
            string parentId = _cellDat.treeMenuData.Id;
            //插入的位置
            int insertIndex = _cellDat.Index + 1;
            //层数
            int level = _cellDat.Level;

            // Acts as a toggle: if the id has no entry, the node's direct children are inserted;
            // otherwise all of its expanded descendants are removed.
            if (!dicMenuData.ContainsKey(parentId)) {
                //没有折叠状态下展开
                Debug.Log("没有折叠状态下展开" + parentId);
                // The entry is recorded before the null check. A node without a child list is
                // therefore still marked as expanded, and the method returns without renumbering
                // or reloading.
                dicMenuData.Add(parentId, new List<TreeMenuCell>());

                List<TreeMenuData> list = _cellDat.treeMenuData.Child;
                if (list == null) {
                    return;
                }

                for (int i = 0; i < list.Count; i++) {
                    TreeMenuCell cell = new TreeMenuCell();
                    // Example: for a parent at Index 2 with three children, the children take
                    // indices 3, 4 and 5 at Level + 1. The rows that followed the parent shift
                    // down by three and get new numbers in the loop below.
                    cell.Index = _cellDat.Index + i + 1;
                    cell.Level = _cellDat.Level + 1;
                    cell.treeMenuData = list[i];
                    Debug.Log("ss" + cell.treeMenuData.Name);
                    menuCellList.Insert(insertIndex + i, cell);
                    dicMenuData[parentId].Add(cell);
                }
                _cellDat.IsFold = false;

            }
            else {
                Debug.Log("折叠状态下展开" + parentId);
                // Collapsing removes grandchildren and deeper rows as well, because RemoveData
                // recurses into every child that is itself expanded.
                RemoveData(parentId);
                _cellDat.IsFold = true;
            }
            for (int i = 0; i < menuCellList.Count; i++) {
                menuCellList[i].Index = i;
            }
            scroller.ClearAll();
            scroller.ReloadData();


        }

        /// <summary>
        /// 移出节点
        /// </summary>
        /// <param name="_id"></param>
        public void RemoveData(string _id) {
            // An id that is not expanded is ignored, so calling this for a collapsed node does
            // nothing.
            if (dicMenuData.ContainsKey(_id)) {
                List<TreeMenuCell> childList = dicMenuData[_id];
                for (int i = 0; i < childList.Count; i++) {
                    if (childList[i] != null) {
                        // Depth first: a child's own expanded subtree is removed before the child,
                        // so no orphaned descendant rows remain in the flat list.
                        if (dicMenuData.ContainsKey(childList[i].treeMenuData.Id)) {
                            RemoveData(childList[i].treeMenuData.Id);
                        }
                    }
                    var removeFlag = menuCellList.Remove(childList[i]);
                    if (childList[i] != null) {
                        childList[i].Dispose();
                    }
                    // The slot is set to null once its cell has been removed and disposed. The
                    // whole entry is then dropped, so expanding again creates new cells.
                    childList[i] = null;
                }

                var removeResult = dicMenuData.Remove(_id);

            }
        }

        /// <summary>
        /// 清空节点
        /// </summary>
        public void Clear() {
            Debug.Log("Clear All!!!");
            // Each cell is disposed before the list is emptied. The expanded map and the shared
            // selection names are reset, so the next LoadData starts from an empty tree.
            for (int index = 0, indexMax = menuCellList.Count; index < indexMax; index++) {
                menuCellList[index].Dispose();
            }
            menuCellList.Clear();
            scroller.ClearAll();
            dicMenuData.Clear();    
            ClearButtonName();
            curClickModelSelectedButtonName.Clear();
        }

        /// <summary>
        /// 3D模型点击影响其他状态
        /// </summary>
        /// <param name="obj"></param>
        public void ClickObjectToOtherState(object obj,bool op) {
    
           
            if (obj != null)
            {
                // Only a GameObject is handled; any other non-null object falls through and does
                // nothing.
                if (obj.GetType() == typeof(GameObject))
                {
                    GameObject gameObject = (GameObject)obj;
                    Debug.Log("Click Scene Model--" + gameObject);
                    ModelRealtaionInfoList list =  MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelRealtaionInfoList;
                    if (list == null)
                        return;

                    string id = null;

                    // The first relation entry whose Id equals the clicked object's name supplies
                    // the ResumeId. If none matches, id stays null and null is passed on.
                    for (int i = 0; i < list.InfoList.Count; i++)
                    {
                        //获取模型点击关联的id
                        if (list.InfoList[i].Id.Equals(gameObject.name))
                        {
                            id = list.InfoList[i].ResumeId;
                            break;
                        }

                    }
                    //UI变化
                    Singleton<ModelMenuMsgControl>.Instance.GetIDByClickModel(id, op);
                }
            }
            else {
                // A null argument means nothing was clicked: the shared names are cleared and
                // every active row view is deselected.
                ClearButtonName();//清除名字集合
                ClearButtonSelect();//清除选中集合
            }
        }
        /// <summary>
        /// 清除选中集合
        /// </summary>
        public void ClearButtonName() {
            curClickModelSelectedButtonName.Clear();
        }
        /// <summary>
        /// 控制选中集合
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="op"></param>
        public void AddButtonName(string _name,bool op) {
            if (curClickModelSelectedButtonName.ContainsKey(_name))
            {
                // An existing name only has its flag overwritten, so each name appears at most
                // once.
                curClickModelSelectedButtonName[_name] = op;
                Debug.Log(op.ToString()+"集合添加");
                return;
            }
            curClickModelSelectedButtonName.Add(_name, op);
            Debug.Log("集合添加"+curClickModelSelectedButtonName.Count);
        }
        /// <summary>
        /// 集合中是否包含Key
        /// </summary>
        /// <param name="_name"></param>
        /// <returns></returns>
        public bool isContainsKey(string _name) {
            if (curClickModelSelectedButtonName.ContainsKey(_name)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获得集合值
        /// </summary>
        /// <param name="_name"></param>
        /// <returns></returns>
        public bool GetItemValue(string _name) {
            // Indexing the dictionary throws KeyNotFoundException for an unknown name, so callers
            // should check isContainsKey first.
            return curClickModelSelectedButtonName[_name];
        }
        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="op"></param>
        public void ClearButtonSelect(string _name = null, bool op = true) {
            Debug.Log("清除"+_name);
            // GetComponentsInChildren without includeInactive returns only active views, so
            // recycled views that are hidden are left untouched.
            TreeMenuButtonView[] buttonViews = scroller.ScrollRect.content.GetComponentsInChildren<TreeMenuButtonView>();
            for (int i = 0; i < buttonViews.Length; i++) {
                // Every view not named _name is deselected; with a null name this deselects all of
                // them. The matching view is turned on only when its stored flag is false;
                // otherwise it is left as it is.
                if (_name != buttonViews[i].name) {
                    buttonViews[i].imageActive = false;
                }
                else {
                    if (curClickModelSelectedButtonName.ContainsKey(_name)) {
                        if (!curClickModelSelectedButtonName[_name]) {
                            buttonViews[i].imageActive = true;
                            continue;
                        }
                    }
                
                }
            }
            // Prunes the shared dictionary: every other name is removed, and _name itself is
            // removed too when op is false. For example, with {A:true, B:false}, calling ("A",
            // true) leaves only A, while ("A", false) leaves the dictionary empty.
            if (_name != null) {
                List<string> stringList = new List<string>();
                foreach (var item in curClickModelSelectedButtonName)
                {
                    Debug.Log("--" + item.Key);
                    if (item.Key != _name)
                    {
                        stringList.Add(item.Key);
                        continue;
                    }else    
                    if (!op) {
                        stringList.Add(item.Key);
                        continue;
                    }
                }
                // Keys are gathered first and removed afterwards because a Dictionary cannot be
                // changed while it is being enumerated.
                for (int i = 0; i < stringList.Count; i++) {
                    Debug.Log("移除" + stringList[i]);
                    var _result = curClickModelSelectedButtonName.Remove(stringList[i]);
                }
                stringList.Clear();
            }
            else {
                curClickModelSelectedButtonName.Clear();
            }
        }

        /// <summary>
        /// 判断是单还是多选
        /// </summary>
        public bool IsMultiSelect() {
            // Multi-select is read from the view model's RightMultiBtnActive flag each time this
            // is called, not cached.
            if (ViewModelBinder.Get<AnatomyViewModel>().RightMultiBtnActive.Value == true)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 移除最后一个选中状态
        /// </summary>
        public void ClearLastSelect(string _name = null){
            TreeMenuButtonView[] buttonViews = scroller.ScrollRect.content.GetComponentsInChildren<TreeMenuButtonView>();
            for (int i = 0; i < buttonViews.Length; i++) {
                // Only active views whose name equals _name are deselected. The shared dictionary
                // is not changed here.
                if (_name == buttonViews[i].name ){
                    if (buttonViews[i].imageActive == true) {
                        buttonViews[i].imageActive = false;
                    }
                }
            }
        }


        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing) {
            // The flag makes repeated Dispose calls do nothing. Clear runs before scroller is set
            // to null because Clear calls scroller.ClearAll.
            if (!disposedValue) {
                Clear();
                scroller = null;
                CellViewPrefab = null;
                ButtonClickEvent = null;
                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
        }
        #endregion
    }
}
