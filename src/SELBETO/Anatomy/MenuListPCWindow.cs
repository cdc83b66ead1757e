/*
 * PC window that shows a tree menu in an EnhancedScroller built with a MenuCell prefab. UpdateView
 * stores a TreeMenuDataList, ShowView loads its entries into the TreeMenuController, and HideView
 * clears the list, so data must be supplied again before the next show. The controller is
 * registered in SimpleContext for other code to fetch, and a toggle shifts the window left or
 * right.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SELBETO.UI;
using DG.Tweening;
using EnhancedUI.EnhancedScroller;

namespace SELBETO.Anatomy
{
    [CustomUIClass("MenuListPCWindow", typeof(MenuListPCWindow))]
    public class MenuListPCWindow : AnimationUIViewBase
    {
        #region PCTreeMenu
        private EnhancedScroller enhancedScroller;
        private EnhancedScrollerCellView enhancedScrollerCellView;
        private TreeMenuController treeMenuController;
        private TreeMenuDataList menuDataList;
        private RectTransform windRect;
        Button button_close;
        Toggle toggle_page;
        Button buttonTest;
        Button buttonAsset;
        #endregion

        /// <summary>
        /// The base constructor runs first and sets the prefab path and view mode; this one only
        /// repeats the pierce and view type.
        /// </summary>
        public MenuListPCWindow()
        {
            UIDisType.mUIPierceType = UIPierceType.PUC;
            UIDisType.mUIViewType = UIViewType.Normal;
            
        }

        public override void InitView()
        {
            windRect = UIObject.GetComponent<RectTransform>();            
            buttonAsset = UIObject.transform.FindChildByName<Button>("<asset-button-name>");
            buttonTest = UIObject.transform.FindChildByName<Button>("<test-button-name>");
            enhancedScroller = UIObject.transform.FindChildByName<EnhancedScroller>("EnhancedScroller");
            var prefab = Resources.Load<GameObject>("UIPrefab/MainScene/MenuCell");
            // The controller receives the cell view component of the prefab asset itself, not of
            // an instance.
            enhancedScrollerCellView = prefab.GetComponent<EnhancedScrollerCellView>();
            Debug.Log(enhancedScrollerCellView);
            treeMenuController = new TreeMenuController(enhancedScroller, enhancedScrollerCellView);
            SimpleContext.Regist("<tree-menu-controller-key>", treeMenuController);
            // Clicks only log the cell's name and value.
            treeMenuController.ButtonClickEvent = (p) =>
            {
                TreeMenuCell treeCell = p as TreeMenuCell;
                Debug.LogFormat("{0} {1}", treeCell.treeMenuData.Name, treeCell.treeMenuData.Value);
            };

            button_close = UIObject.transform.FindChildByName<Button>("btnClose");
            button_close.onClick.AddListener(() => {
                treeMenuController.Clear();
                HideSelf();
            });
            toggle_page = UIObject.transform.FindChildByName<Toggle>("toggle_test");
            // When on, the window's X moves to half its width; when off, to minus half. For
            // example, a width of 400 gives 200 or -200, and Y is kept.
            toggle_page.onValueChanged.AddListener((p) => {
                if(p)
                {
                    windRect.anchoredPosition = new Vector2(windRect.rect.width/2,windRect.anchoredPosition.y);
                }
                else
                {
                    windRect.anchoredPosition = new Vector2(-windRect.rect.width / 2, windRect.anchoredPosition.y);
                }
            });
        }

        public override void ShowView(System.Action _action = null)
        {
            // Only a non-null, non-empty list is loaded; otherwise the controller is not given new
            // data.
            if (menuDataList != null)
            {
                if(menuDataList.InfoList != null)
                {
                    if(menuDataList.InfoList.Count >0)
                    {
                        treeMenuController.LoadData(menuDataList.InfoList);
                    }
                }
            }            
            base.ShowView(_action);
        }
        public override void UpdateView(object _uiData = null)
        {
            // Null data returns before base.UpdateView and leaves the stored list as it was.
            if(_uiData == null)
            {
                return;
            }
            base.UpdateView(_uiData);
            this.menuDataList = _uiData as TreeMenuDataList;
        }
        public override void HideView(Action _action = null)
        {
            base.HideView(_action);
            if(menuDataList !=null)
            {
                // Emptying the stored list means a later ShowView loads nothing unless UpdateView
                // supplies data again.
                menuDataList.InfoList.Clear();
            }
            
        }
        /// <summary>
        /// 释放数据资源引用等操作
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            enhancedScroller = null;
            enhancedScrollerCellView = null;
            treeMenuController.Dispose();
            treeMenuController = null;
            menuDataList = null;
        }
    }
}
