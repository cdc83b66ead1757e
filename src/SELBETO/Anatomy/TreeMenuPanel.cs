/*
 * A fixed side panel that slides in from the left and shows a tree menu through a
 * TreeMenuController. InitView records the panel's on-screen x, moves the panel to its negated x,
 * builds the controller from a Resources prefab and registers it in SimpleContext, then wires the
 * close button and the view-model events. UpdateView slides the panel in, clears the controller
 * and stores the given TreeMenuDataList. ShowView loads whatever list the last UpdateView stored.
 * Hide clears the rows, switches off four button callbacks and slides the panel out. HideView also
 * empties the stored list, and Dispose removes the event subscriptions.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using SELBETO;
using SELBETO.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO.Anatomy {
    /// <summary>
    /// 层级列表
    /// </summary>
    [CustomUIClass("TreeMenuPanel", typeof(TreeMenuPanel))]
    public class TreeMenuPanel : AnimationUIViewBase {
        /// <summary>
        /// 相应的UGUI表现
        /// </summary>
        private EnhancedScroller enhancedScroller;

        private EnhancedScrollerCellView enhancedScrollerCellView;

        private TreeMenuController treeMenuController;

        private AnatomyViewModel anatomyViewModel;

        /// <summary>
        /// 层级菜单数据
        /// </summary>
        private TreeMenuDataList menuDataList;

        private RectTransform rectTransform;

        /// <summary>
        /// On-screen x captured in InitView. The hidden position is its negation: 300 shows the
        /// panel at 300 and hides it at -300.
        /// </summary>
        private float rext_x =0;

        /// <summary>
        /// Half the panel height plus the info panel height: a height of 800 with an info height of
        /// 100 gives 500.
        /// </summary>
        private float rext_y;

        private Button button_close;
        private Button bttion_close_mobile;

        public TreeMenuPanel() {
            UIDisType.mUIPierceType = UIPierceType.OnlyBlock;
            UIDisType.mUIViewType = UIViewType.Fixed;

            // The view model is fetched in the constructor, so InitView and the event handlers can
            // use it.
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        }

        public override void InitView() {

            rectTransform = UIObject.GetComponent<RectTransform>();

            rext_x = rectTransform.anchoredPosition.x;
            // Despite the name, this is half the panel's height.
            float width = rectTransform.rect.height / 2f;
            rext_y = width + anatomyViewModel.AnatomyInfoPanelHeight.Value;
            // The panel starts in its hidden position, and Show tweens it back to rext_x.
            rectTransform.anchoredPosition = new Vector2(-rext_x,rectTransform.anchoredPosition.y);

            enhancedScroller = UIObject.transform.FindChildByName<EnhancedScroller>("TreeView");

            GameObject content = Resources.Load<GameObject>("Cell_TreeButton_Anatomy");
            // The prefab's cell view is the template the controller uses for its rows.
            enhancedScrollerCellView = content.GetComponent<EnhancedScrollerCellView>();
            Debug.Log(enhancedScrollerCellView);
            treeMenuController = new TreeMenuController(enhancedScroller, enhancedScrollerCellView);
            // Registered under UIMsgID.TreeMenuController, so other code can reach this
            // controller.
            SimpleContext.Regist(UIMsgID.TreeMenuController, treeMenuController);

            treeMenuController.ButtonClickEvent = (p) => {
                // The handler only logs. Its format string has one placeholder, so only Name is
                // printed.
                TreeMenuCell cell = p as TreeMenuCell;
                Debug.LogFormat("Name/Value:{0}", cell.treeMenuData.Name, cell.treeMenuData.Value);
            };

            button_close = UIObject.transform.FindChildByName<Button>("Close");
            bttion_close_mobile = UIObject.transform.FindChildByName<Button>("Bt_TreeMenu_Close");
            // The mobile close button is hidden, and only button_close is wired.
            bttion_close_mobile.gameObject.SetActive(false);
            button_close.onClick.AddListener(() =>
            {
                Hide();
            });

            //监听点击模型状态
            anatomyViewModel.ClickedObjState += treeMenuController.ClickObjectToOtherState;
            anatomyViewModel.LoadReset += Hide;
            anatomyViewModel.MenuListActive.Value = false;

        }

        public override void ShowView(Action _action = null) {
            // A null or empty list loads nothing, and the controller stays as UpdateView cleared
            // it.
            if(menuDataList != null ) {
                if(menuDataList.InfoList != null && menuDataList.InfoList.Count > 0) {
                    treeMenuController.LoadData(menuDataList.InfoList);
                }
            }
            base.ShowView(_action);
           
        }

        public override void UpdateView(object _uiData = null) {
            // Show runs before the null check, so the panel slides in even when no data is passed.
            Show();
            if(treeMenuController != null) {
                treeMenuController.Clear();
            }
            if (_uiData == null) {
                return;
            }
            base.UpdateView(_uiData);
            // The as-cast turns any other data type into null, and ShowView then loads nothing.
            menuDataList = _uiData as TreeMenuDataList;
        }

        public override void HideView(Action _action = null) {
            base.HideView(_action);
            if (menuDataList != null) {
                // This empties the InfoList of the same object that was passed to UpdateView, so
                // the caller sees it emptied too.
                menuDataList.InfoList.Clear();
            }
            anatomyViewModel.MenuListActive.Value = false;
        }
        /// <summary>
        /// 销毁
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            enhancedScroller = null;
            enhancedScrollerCellView = null;
            // Handlers are removed before the controller is disposed and nulled, because the
            // delegate is read from treeMenuController.
            anatomyViewModel.ClickedObjState -= treeMenuController.ClickObjectToOtherState;
            anatomyViewModel.LoadReset -= Hide;
            treeMenuController.Dispose();
            treeMenuController = null;
            menuDataList = null;
        }



        private void Show() {
          // A one-second tween to the on-screen x, keeping the current y.
          rectTransform.DOAnchorPos(new Vector2(rext_x, rectTransform.anchoredPosition.y), 1f, false);
          anatomyViewModel.MenuListActive.Value = true;
        }


        public void Hide() {

            treeMenuController.Clear();

            // Each callback may be unset. Each set callback is called with false.
            if (anatomyViewModel.MarkUIBtnActive != null)
            {
                anatomyViewModel.MarkUIBtnActive(false);
            }
            if (anatomyViewModel.HotUIBtnActive != null)
            {
                anatomyViewModel.HotUIBtnActive(false);
            }
            if (anatomyViewModel.AnimUIBtnActive != null)
            {
                anatomyViewModel.AnimUIBtnActive(false);
            }
            if (anatomyViewModel.MenuUIBtnActive != null)
            {
                anatomyViewModel.MenuUIBtnActive(false);
            }
            // This is the same one-second tween as Show, but to the negated x.
            rectTransform.DOAnchorPos(new Vector2(-rext_x, rectTransform.anchoredPosition.y), 1f, false);
            anatomyViewModel.MenuListActive.Value = false;
        }


        /// <summary>
        /// Recomputes the vertical position from the new info panel height: a panel height of 600
        /// with a new value of 50 gives y = 350.
        /// </summary>
        void AnatomyInfoPanelHeight(float oldValue,float newValue) {
            float width = rectTransform.rect.height / 2f;
            rext_y = width + newValue;
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rext_y);
        }

        private void Closethis() {
            // Closing goes through Hide, so the rows are cleared and the button callbacks switched
            // off as well.
            Hide();
        }

    }
}
