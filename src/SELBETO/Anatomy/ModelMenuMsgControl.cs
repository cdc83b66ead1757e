/*
 * Links the tree menu and the 3D model view in both directions. The SendMsgBy overloads filter a
 * menu list into menuDataList, pass it to the controller from the menu context, and route row
 * clicks to a handler or callback. SetModelState uses GetIDByMenuInfo to resolve a menu id to a
 * model or point id and its kind, then selects a mesh, a mark point or the hotpoint view.
 * GetIDByClickModel scrolls the list to a clicked item and leaves isUpdate, lastIndex and
 * btnAction set, so ScrollerScrollChanged can apply the highlight once scrolling stops.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using SELBETO.Anatomy;
using TouchScript.Gestures.TransformGestures;
using EnhancedScrollerDemos.ProLoop;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using Loxodon;
using HighlightingSystem;

namespace SELBETO.Anatomy
{
    public class ModelMenuMsgControl : Singleton<ModelMenuMsgControl>
    {
        #region Filed
        /// <summary>
        /// Filtered menu handed to the controller; every SendMsgBy call with list data clears and
        /// refills it.
        /// </summary>
        TreeMenuDataList menuDataList = new TreeMenuDataList();
        /// <summary>
        /// Button name of the row last highlighted by ScrollerScrollChanged.
        /// </summary>
        string curBtnName;
        /// <summary>
        /// Row index returned by GetRatioBy for the last clicked id; rows are looked up by the
        /// child name "item" plus this index.
        /// </summary>
        int lastIndex = 0;
        /// <summary>
        /// Last content offset written by GetIDByClickModel; set to NaN when the user drags, so the
        /// next click always scrolls again.
        /// </summary>
        float lastPosition = 0;
        /// <summary>
        /// Row view last highlighted after a scroll stop; it is toggled directly when the same row
        /// is clicked again without scrolling.
        /// </summary>
        TreeMenuButtonView lastButtonView;
        /// <summary>
        /// Set before a programmatic scroll so the next stop applies the selection, and so movement
        /// during that scroll is not taken as a user drag.
        /// </summary>
        bool isUpdate = false;
        /// <summary>
        /// Select (true) or deselect (false) value carried from the click to the deferred
        /// highlight.
        /// </summary>
        bool btnAction = false;
        /// <summary>
        /// Fetched on the first GetIDByClickModel call, which also hooks the scroll callback.
        /// </summary>
        TreeMenuController treeMenuController;
        /// <summary>
        /// Mesh object last selected from the menu; choosing a mark point deselects it and clears
        /// this field.
        /// </summary>
        GameObject btnToModelSelect;
        #endregion

        #region Interface
        public override void OnCreate()
        {
        }

        /// <summary>
        /// 根据传进来的数据、ID，发送到构建菜单List视图的指定接口
        /// </summary>
        /// <param name="_menuDataList">菜单对象</param>
        /// <param name="infoID">要加载的菜单ID</param>
        public void SendMsgBy(TreeMenuDataList _menuDataList, List<string> infoID = null,
            IMenuListMsg btnMsg = null, Action<object> action = null)
        {
            //根据ID加载不同的菜单数据
            menuDataList.InfoList.Clear();
            // The shared list is already cleared at this point, so a null argument leaves the menu
            // data empty and the controller untouched.
            if (_menuDataList == null)
            {
                return;
            }
            for (int i = 0; i < _menuDataList.InfoList.Count; i++)
            {
                // A null or empty infoID shows every entry; otherwise only entries whose Id is
                // listed in infoID are kept.
                if (infoID != null)
                {
                    if (infoID.Count>0)
                    {
                        string id = _menuDataList.InfoList[i].Id;
                        Debug.Log("目标：" + infoID + "，当前：" + id);
                        // A named entry is added whole. An unnamed entry is a wrapper whose
                        // children are added instead: an unnamed entry with children A and B adds
                        // A and B.
                        if (infoID.Contains(id))
                        {
                            //这个判断主要是为了加载0级菜单展开两层所做的处理
                            if (!string.IsNullOrEmpty(_menuDataList.InfoList[i].Name))
                            {
                                menuDataList.InfoList.Add(_menuDataList.InfoList[i]);//添加的是父菜单
                            }
                            else
                            {

                                for (int j = 0; j < _menuDataList.InfoList[i].Child.Count; j++)
                                {
                                    menuDataList.InfoList.Add(_menuDataList.InfoList[i].Child[j]);
                                }
                            }
                        }
                        // Skipping the show-all branch below is what limits the menu to the listed
                        // ids.
                        continue;
                    }
                }
                //显示全部
                if (string.IsNullOrEmpty(_menuDataList.InfoList[i].Name))
                {
                    // Same flattening rule without a filter: unnamed entries are replaced by their
                    // children.
                    for (int j = 0; j < _menuDataList.InfoList[i].Child.Count; j++)
                    {
                        menuDataList.InfoList.Add(_menuDataList.InfoList[i].Child[j]);
                    }
                }
                else
                {
                    menuDataList.InfoList.Add(_menuDataList.InfoList[i]);
                }
            }
            // The loading indicator is shown before the menu is built.
            ManagerCenter.Dispatch(AreaCode.LOAD, (int)LoadMsg.TREEMENULOAD_SHOW, Constant.MOCK_MODELNAME);
            //找到Model菜单，传数据，进行构建
            TreeMenuController controller = SimpleContext.Get<TreeMenuController>(Constant.MENULISTCONTEXT);
            if (controller != null)
            {
                // The hide message is sent only when a controller exists and nothing passed the
                // filter; a non-empty list goes to LoadData.
                if (menuDataList.InfoList.Count == 0)
                {
                    Debug.Log("树形菜单TREEMENULOAD_HIDE");
                    ManagerCenter.Dispatch(AreaCode.LOAD, (int)LoadMsg.TREEMENULOAD_HIDE, Constant.MOCK_MODELNAME);
                }
                else
                {
                    controller.LoadData(menuDataList.InfoList);
                }
                // The click handler is replaced on every call, so only the latest btnMsg and
                // action receive row clicks. When both are given, btnMsg runs first.
                controller.ButtonClickEvent = p =>
                {
                    Debug.Log("BTNMSGBtnMsg" + btnMsg);
                    if (btnMsg != null)
                    {
                        btnMsg.MenuBtnMsg(p);
                    }
                    if (action != null)
                    {
                        action.Invoke(p);
                    }
                };
            }
        }

        /// <summary>
        /// 根据传进来的数据，发送到构建菜单List视图的指定接口
        /// </summary>
        /// <param name="_menuDataList">菜单对象</param>
        public void SendMsgBy(TreeMenuDataList _menuDataList, IMenuListMsg btnMsg)
        {
            // infoID is null, so every entry is shown.
            SendMsgBy(_menuDataList, null, btnMsg);
        }

        /// <summary>
        /// 根据传进来的数据，发送到构建菜单List视图的指定接口
        /// </summary>
        /// <param name="_menuDataList">菜单对象</param>
        public void SendMsgBy(TreeMenuDataList _menuDataList, Action<object> action)
        {
            // Shows every entry and sends clicks only to the callback.
            SendMsgBy(_menuDataList, null, null, action);
        }

        /// <summary>
        /// 根据传进来的数据，直接发送给点击按键处理对象
        /// </summary>
        /// <param name="treeMenuData">菜单对象</param>
        public void SendMsgBy(TreeMenuData treeMenuData, IMenuListMsg btnMsg)
        {
            if (btnMsg != null)
            {
                // Wraps the data in a cell at index 0, so the same MenuBtnMsg handler used for
                // list clicks can process it without building the list view.
                TreeMenuCell cell = new TreeMenuCell(0, treeMenuData);
                bool isloaded = btnMsg.MenuBtnMsg(cell);
            }
        }

        /// <summary>
        /// 根据mArche扩展数据转换成构建菜单List视图
        /// </summary>
        /// <param name="modelExtensionInfo">extensionInfo对象</param>
        public TreeMenuDataList GetListByMExtension(ModelExtensionInfoList modelExtensionInfo)
        {
            // Returns null when no list is given. Otherwise each extension becomes a menu item
            // named by NameCN and carrying its Type.
            if (modelExtensionInfo != null)
            {
                TreeMenuDataList menu = new TreeMenuDataList();
                for (int i = 0; i < modelExtensionInfo.InfoList.Count; i++)
                {
                    TreeMenuData data = new TreeMenuData();
                    data.Id = modelExtensionInfo.InfoList[i].Id;
                    data.Name = modelExtensionInfo.InfoList[i].NameCN;
                    data.Type = modelExtensionInfo.InfoList[i].Type;
                    // An empty Child list makes each item a leaf.
                    data.Child = new List<TreeMenuData>(0);
                    menu.InfoList.Add(data);
                }
                return menu;

            }
            return null;
        }

        /// <summary>
        /// 通过菜单数据的ID，去mach文件数据反解析出对于模型同步的数据
        /// </summary>
        /// <param name="treeMenuDataID">菜单ID</param>
        public string GetIDByMenuInfo(string treeMenuDataID, ref INFOTYPE type)
        {
            // Needs a current model control. Its relation list maps a menu id, held in ResumeId,
            // to a model or point Id.
            ModelRealtaionInfoList RelationInfoList = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelRealtaionInfoList;
            string menuDataIntfoID = treeMenuDataID;
            // Among relations whose ResumeId equals the menu id, the first Id containing "Model"
            // wins and ends the loop; otherwise the last matching Id is kept. Matches "P1",
            // "Model_3", "P2" give "Model_3"; matches "P1", "P2" give "P2". With no match, the
            // menu id itself is returned.
            for (int i = 0; i < RelationInfoList.InfoList.Count; i++)
            {
                if (treeMenuDataID.Equals(RelationInfoList.InfoList[i].ResumeId))
                {
                    if (RelationInfoList.InfoList[i].Id.Contains("Model"))
                    {
                        menuDataIntfoID = RelationInfoList.InfoList[i].Id;
                        break;
                    }
                    else
                    {
                        menuDataIntfoID = RelationInfoList.InfoList[i].Id;
                    }
                }

            }
            Debug.Log("菜单ID对应模型Id:" + menuDataIntfoID);
            //判断是什么类型的菜单
            //判断HotPoint菜单
            ModelHotPointList HotPointInfo = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelHotPointList;
            // MODELMARK is the default. An id that is not among the hotpoint entries, or that is
            // found with another Type, is treated as a model selection.
            type = INFOTYPE.MODELMARK;
            if (HotPointInfo != null)
            {
                for (int i = 0; i < HotPointInfo.InfoList.Count; i++)
                {
                    bool flag = false;
                    for (int j = 0; j < HotPointInfo.InfoList[i].HotPointInfos.Count; j++)
                    {
                        string id = HotPointInfo.InfoList[i].HotPointInfos[j].Id;
                        if (menuDataIntfoID.Equals(id))
                        {
                            flag = true;
                            string typeN = HotPointInfo.InfoList[i].HotPointInfos[j].Type;
                            // Only the exact strings "HotPoint" and "MarkPoint" change the kind.
                            if (typeN.Equals("HotPoint"))
                            {
                                type = INFOTYPE.HOTPOINT;
                            }
                            else if (typeN.Equals("MarkPoint"))
                            {
                                type = INFOTYPE.MARKPOINT;
                            }
                            break;
                        }
                    }
                    // The search stops at the first hotpoint entry with this id across all groups.
                    if (flag)
                    {
                        break;
                    }
                }
            }
            return menuDataIntfoID;
        }

        /// <summary>
        /// 根据mArche的动画信息列表构建菜单List视图
        /// </summary>
        /// <param name="list">动画信息列表对象</param>
        public TreeMenuDataList GetListByAnimation(AnimationListInfo list = null)
        {
            //构建一个新的菜单集合
            TreeMenuDataList menu;
            // With no argument, the list comes from the bound AnimationViewModel; null is returned
            // when none is bound.
            if (list == null)
            {
                AnimationViewModel m_AnimationViewModel = ViewModelBinder.Get<AnimationViewModel>();
                if (m_AnimationViewModel == null)
                {
                    return null;
                }
                else
                {

                    list = m_AnimationViewModel.AnimListInfo;
                }
            }
            menu = new TreeMenuDataList();
            for (int i = 0; i < list.InfoList.Count; i++)
            {
                TreeMenuData data = new TreeMenuData();
                data.Id = list.InfoList[i].Id;
                data.Name = list.InfoList[i].Name;
                // Every animation item gets the same Type, "Animation".
                data.Type = "Animation";
                data.Child = new List<TreeMenuData>(0);
                menu.InfoList.Add(data);
            }
            return menu;
        }

        /// <summary>
        /// 当从视图上点击模型或者标签点，解析对应菜单在哪个位置上，然后在菜单列表上选中
        /// </summary>
        /// <param name="id">点击的模型ID或者标签点ID</param>
        /// <param name="op">点击的是选中还是不选中</param>
        public void GetIDByClickModel(string id, bool op)
        {
            // The controller is fetched and the scroll callback hooked only on the first call;
            // later calls reuse them.
            if (treeMenuController == null)
            {
                treeMenuController = SimpleContext.Get<TreeMenuController>(Constant.MENULISTCONTEXT);
                treeMenuController.scroller.scrollerScrollingChanged = ScrollerScrollChanged;
            }
            //当如果为空的时候，删除其他的选项

            if (string.IsNullOrEmpty(id))
            {
                Debug.Log("Id为" + id);

                // An empty id clears all selections in multi-select mode and does nothing
                // otherwise.
                if (treeMenuController.IsMultiSelect())
                {
                    treeMenuController.ClearButtonSelect(null, true);
                }
                return;
            }
            if (treeMenuController.IsMultiSelect())
            {
                // In multi-select mode each click first calls ClearButtonSelect and turns off the
                // image of the row from the previous click.
                treeMenuController.ClearButtonSelect(null, true);
                TreeMenuButtonView btnView = treeMenuController.scroller.ScrollRect.content.FindChildByName<TreeMenuButtonView>("item" + lastIndex);
                if (btnView != null)
                {
                    btnView.imageActive = false;
                }
            }
            btnAction = op;
            int pos = 0;
           
            // GetRatioBy returns the row's relative position and writes its index to pos. The
            // offset is the content height times that ratio: ratio 0.25 with height 2000 gives
            // 500.
            float value = treeMenuController.GetRatioBy(id, out pos);
            RectTransform rt = treeMenuController.scroller.ScrollRect.content;
            float yPos = rt.rect.height * value;
            
            // The offset is clamped so the view cannot scroll past the end. With content 2000 and
            // viewport 600, 1800 becomes 1400. Content shorter than the viewport always uses 0.
            if (rt.rect.height > treeMenuController.scroller.ScrollRectSize)
            {
                if (yPos > rt.rect.height - treeMenuController.scroller.ScrollRectSize)
                {
                    yPos = rt.rect.height - treeMenuController.scroller.ScrollRectSize;
                }
            }
            else
            {
                if (rt.rect.height < treeMenuController.scroller.ScrollRectSize)
                {
                    yPos = 0;
                }
            }
            // A new offset means the list must move. The highlight is left to
            // ScrollerScrollChanged through isUpdate.
            if (lastPosition != yPos)
            {
                lastIndex = pos;
                //获得位置后不管菜单状态 如果是未选中状态 需要重新选中
                isUpdate = true;
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, yPos);
                lastPosition = yPos;
                // Zeroing the velocity stops leftover inertia from carrying the list away from the
                // offset just set.
                treeMenuController.scroller.ScrollRect.velocity = new Vector2(0, 0);
                Debug.Log("只有1" + id);
            }
            else
            {

                // Same offset but a different row, for example two rows near the clamped end, or no
                // button remembered yet. Nothing scrolls, so the stop handler is called directly to
                // apply the selection.
                if (lastIndex != pos || lastButtonView == null)
                {
                    lastIndex = pos;
                    //获得位置后不管菜单状态 如果是未选中状态 需要重新选中
                    isUpdate = true;
                    ScrollerScrollChanged(null, false);
                    Debug.Log("只有2" + id);
                }
                else
                {
                    // Same offset, same row and a remembered view: the row's image is set to op
                    // directly, with no scroll.
                    lastIndex = pos;
                    Debug.Log("总共" + id);
                    if (lastButtonView != null)
                    {
                        Debug.Log(op + "isORnot" + id);
                        lastButtonView.imageActive = op;
                    }
                }
            }
        }

        /// <summary>
        /// 通过菜单数据ID去mach文件解析出对应模型同步的数据，然后在视图上选中更改
        /// </summary>
        /// <param name="_id">菜单ID</param>
        public void SetModelState(string _id, bool op)
        {
            //设置模型的状态改变
            Debug.Log("菜单的Id+" + _id);
            // Only an initial value, because GetIDByMenuInfo always assigns type.
            INFOTYPE type = INFOTYPE.MODELMARK;
            string existID = GetIDByMenuInfo(_id, ref type);
            Debug.Log("菜单ID对应模型Id的类型" + type);
            if (type == INFOTYPE.MODELMARK)
            {
                // Selecting a model needs the view model's ClickedBtnState callback; without it
                // nothing happens.
                if (ViewModelBinder.Get<AnatomyViewModel>().ClickedBtnState != null)
                {
                    // Checks every MeshCollider under the model root. The first whose GameObject
                    // name equals the resolved id is selected with op, remembered, and every mark
                    // effect is cleared.
                    MeshCollider[] boneTr = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.Root.GetComponentsInChildren<MeshCollider>();
                    for (int i = 0; i < boneTr.Length; i++)
                    {
                        if (boneTr[i].gameObject.name.Equals(existID))
                        {
                            Debug.Log("Mocel" + existID);
                            ViewModelBinder.Get<AnatomyViewModel>().ClickedBtnState.Invoke(boneTr[i].gameObject, op);
                            btnToModelSelect = boneTr[i].gameObject;
                            //清除所有标签选中
                            ((SimpleContext.Get<IMarkPointCtrl>()) as AnatomyMarkPointCtrl).ClearMarkEffect();
                            break;
                        }
                    }
                }
            }
            else if (type == INFOTYPE.MARKPOINT)//清除选中的已经存在模型
            {
                Debug.Log("Mark菜单选择的ID" + existID + "treemenudata的ID" + _id);
                //当模型不为空时，取消选中的模型
                if (btnToModelSelect != null)
                {
                    // Deselects the mesh chosen earlier from the menu before the mark point is
                    // shown.
                    ViewModelBinder.Get<AnatomyViewModel>().ClickedBtnState.Invoke(btnToModelSelect, false);
                    btnToModelSelect = null;
                }
                SimpleContext.Get<AnatomyUIController>().OnMarkPoint(true);
                (SimpleContext.Get<IMarkPointCtrl>() as AnatomyMarkPointCtrl).SetPointState(existID);
                // An empty menu id falls back to showing the current model's own information.
                if (string.IsNullOrEmpty(_id))
                {
                    if (MonoSingleton<AnatomyManager>.Instance.CurrentModelControl != null)
                    {
                        ViewModelBinder.Get<AnatomyViewModel>().ModelInfo.Value = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelInfomation;
                    }
                    return;
                }

                if (MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelExtensionInfoList == null)
                {
                    return;
                }
                // Otherwise the extension entry for the menu id is copied into a new
                // ModelInfomation for the info panel. Missing extension data ends the method
                // without a change.
                ModelExtensionInfo extensionInfo = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelExtensionInfoList.GetInfo(_id);
                if (extensionInfo == null)
                {
                    return;
                }
                ModelInfomation modelInfomation = new ModelInfomation()
                {
                    Id = extensionInfo.Id,
                    NameCN = extensionInfo.NameCN,
                    NameEN = extensionInfo.NameEN,
                    AudioPath = extensionInfo.audioPath,
                    Resume = extensionInfo.Content
                };
                ViewModelBinder.Get<AnatomyViewModel>().ModelInfo.Value = modelInfomation;
            }
            else if (type == INFOTYPE.HOTPOINT)
            {
                Debug.Log("Hotpoint菜单选择的ID" + existID + "treemenudata的ID" + _id);
                // For hotpoints only the hotpoint view is switched on; the resolved id is used
                // just for logging.
                SimpleContext.Get<AnatomyUIController>().OnHotPoint(true);
            }
        }
        #endregion

        #region Tools
        /// <summary>
        /// Kinds a menu id can resolve to; GetIDByMenuInfo produces only the first three.
        /// </summary>
        public enum INFOTYPE
        {
            MODELMARK,
            MARKPOINT,
            HOTPOINT,
            ANIMATION
        }

        /// <summary>
        /// 滚动值变化的回调，用来做滚动回来之后选中显示隐藏的逻辑
        /// </summary>
        /// <param name="scroller">滚动视图对象</param>
        /// <param name="scrolling">滚动状态</param>
        private void ScrollerScrollChanged(EnhancedScroller scroller, bool scrolling)
        {
            Debug.Log("Toutch" + scrolling);
            // On a stop with a pending update, the method finds row "item" plus lastIndex,
            // remembers it, registers its button name with btnAction and sets its image. If that
            // row is not in the content at that moment, nothing changes.
            if (scrolling == false)
            {
                //说明已经停止滚动了，找这个位置的值，改变其选中状态

                if (isUpdate)
                {
                    isUpdate = false;
                    TreeMenuButtonView btnView = treeMenuController.scroller.ScrollRect.content.FindChildByName<TreeMenuButtonView>("item" + lastIndex);
                    if (btnView != null)
                    {
                        lastButtonView = btnView;
                        curBtnName = btnView.button.name;
                        Debug.Log("我的点击的btnAction" + btnView.button.name);
                        treeMenuController.AddButtonName(curBtnName, btnAction);
                        btnView.imageActive = btnAction;
                    }
                }
            }
            else
            {
                // Movement while isUpdate is false comes from the user rather than from
                // GetIDByClickModel.
                if (!isUpdate)
                {
                    Debug.Log("用户点击拖动了");
                    lastPosition = float.NaN;
                }
            }
        }

        #endregion
    }
}
