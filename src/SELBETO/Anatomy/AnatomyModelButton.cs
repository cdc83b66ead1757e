/*
 * Drives the right-hand model tool panel: the reset, focus and undo buttons and the hide, drag and
 * multi-select toggles. Each control passes its action to AnatomyUIController, which broadcasts it
 * as a message. State flows back through AnatomyViewModel: the selected-object count enables or
 * disables undo, LoadReset switches the toggles off, and RightUIBtnActive shows or hides the
 * controls. The constructor hooks RightUIBtnActive before InitView has looked up the controls, so
 * InitView must run before that delegate is invoked. Dispose removes the LoadReset,
 * RightUIBtnActive and count hooks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO.Anatomy
{
    [CustomUIClass("AnatomyModelButton", typeof(AnatomyModelButton))]
    public class AnatomyModelButton : AnimationUIViewBase
    {
        AnatomyUIController anatomyUIController;

        protected AnatomyViewModel AnatomyViewModel;
        Button btn_hideSel;
        Button btn_hideOther;
        Button btn_transparentSel;
        Button btn_transparentOther;
        Button btn_selectOther;

        Button btn_undo;
        Button btn_reset;
        Button btn_forcus;

        Toggle tg_hide;
        Toggle tg_drag;
        Toggle tg_selectMulti;

        ToggleGroup tgGroup;
        public AnatomyModelButton()
        {
            this.UIDisType.mUIViewType = UI.UIViewType.UIViewVideo;
            this.UIDisType.mUIViewMode = UI.UIViewMode.UIViewModeNone;
            this.UIDisType.mUIPierceType = UI.UIPierceType.UIPierceTypeNone;

            anatomyUIController = SimpleContext.Get<AnatomyUIController>();
            AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();

            // The assignment replaces any handler already stored in the delegate. SetActive uses
            // controls that only InitView fills in.
            AnatomyViewModel.RightUIBtnActive = SetActive;//若该类型UI没有创建则事件监听将丢失
        }
        public override void InitView()
        {
            AnatomyViewModel.LoadReset += OnReset;
            // The binding passes the old and new selected-object counts to SetCancelButtonEnable,
            // so undo is usable only while the count is above zero.
            AnatomyViewModel.Bind<int>(ANATOMY_VMP.SELECTEDOBJLENGTH, SetCancelButtonEnable);
            tgGroup = UIObject.GetComponent<ToggleGroup>();
            btn_undo = UIObject.transform.FindChildByName<Button>("Undo");
            // btn_undo has to be found before this call because SetCancelButtonEnable writes to
            // it. Passing 0 starts undo in the disabled state.
            SetCancelButtonEnable(0, 0);
            //--操作工具 重置
            btn_reset = UIObject.transform.FindChildByName<Button>("Reset");
            btn_forcus = UIObject.transform.FindChildByName<Button>("Forcus");
            //--操作工具 隐藏
            tg_hide = UIObject.transform.FindChildByName<Toggle>("ModelHide");
            tg_drag = UIObject.transform.FindChildByName<Toggle>("Drag");
            tg_selectMulti = UIObject.transform.FindChildByName<Toggle>("SelectMulti");
            // Seeds the shared multi-select flag from the toggle's initial state in the scene. The
            // multi-select listener keeps the flag in step after that.
            AnatomyViewModel.RightMultiBtnActive.Value = tg_selectMulti.isOn;

            // LoadReset runs first. Here it reaches OnReset, and also AnatomyToolBar.OnReset if
            // that view is subscribed. Each toggle that was on then fires its listener, so the off
            // states are broadcast before ResetPosition is sent and the group is cleared.
            btn_reset.onClick.AddListener(() =>
            {
                if (AnatomyViewModel.LoadReset != null)
                    AnatomyViewModel.LoadReset();
                anatomyUIController.OnResetModel();
                tgGroup.SetAllTogglesOff();
            });
            // Broadcasts Forcus, then switches off every toggle in the panel's group.
            btn_forcus.onClick.AddListener(() =>
            {
                anatomyUIController.OnForcus();
                tgGroup.SetAllTogglesOff();
            });
            tg_hide.onValueChanged.AddListener((bool o) =>
            {
                anatomyUIController.OnHideModel(o);
            });
            tg_drag.onValueChanged.AddListener((bool o) =>
            {
                anatomyUIController.OnDragMove(o);
            });
            tg_selectMulti.onValueChanged.AddListener((bool o) =>
            {
                anatomyUIController.OnSelectState(o);
                // Mirrors the toggle into RightMultiBtnActive so other readers of that value see
                // the same multi-select state.
                AnatomyViewModel.RightMultiBtnActive.Value = o;
            });
            btn_undo.onClick.AddListener(() => { anatomyUIController.Undo(); });

            SetCancelButtonEnable(0, 0);//默认按钮关闭

            SetActive(true);
        }
        /// <summary>
        /// Shows or hides undo and the three toggles together, while reset and focus stay visible.
        /// It is reached through RightUIBtnActive and at the end of InitView.
        /// </summary>
        private void SetActive(bool _new)
        {
            btn_undo.gameObject.SetActive(_new); tg_hide.gameObject.SetActive(_new); tg_drag.gameObject.SetActive(_new); tg_selectMulti.gameObject.SetActive(_new);
        }
        public override void Dispose()
        {
            base.Dispose();
            AnatomyViewModel.UnBind<int>(ANATOMY_VMP.SELECTEDOBJLENGTH, SetCancelButtonEnable);
            AnatomyViewModel.RightUIBtnActive -= SetActive;
            AnatomyViewModel.LoadReset -= OnReset;
        }
        /// <summary>
        /// Only the new count matters. For example, a change from 0 to 2 makes undo interactable
        /// and tints it (207,169,108). A change from 1 to 0 disables it and tints it (104,104,104).
        /// </summary>
        void SetCancelButtonEnable(int _old, int _new)
        {
            if (_new > 0)
            {
                Debug.Log(btn_undo);
                btn_undo.interactable = true;
                SetButtonColor(btn_undo, Util.RGBToColor(207, 169, 108, 255));
            }
            else
            {
                btn_undo.interactable = false;
                SetButtonColor(btn_undo, Util.RGBToColor(104, 104, 104, 255));
            }
        }
        void SetButtonEnabel(int _old, int _new)
        {

            if (_new < 2)
            {
                btn_hideSel.interactable = true;
                btn_hideOther.interactable = true;
                btn_transparentSel.interactable = true;
                btn_transparentOther.interactable = true;
                btn_selectOther.interactable = true;

                SetButtonColor(btn_hideSel, Util.RGBToColor(207, 169, 108, 255));
                SetButtonColor(btn_hideOther, Util.RGBToColor(207, 169, 108, 255));
                SetButtonColor(btn_transparentSel, Util.RGBToColor(207, 169, 108, 255));
                SetButtonColor(btn_transparentOther, Util.RGBToColor(207, 169, 108, 255));
                SetButtonColor(btn_selectOther, Util.RGBToColor(207, 169, 108, 255));
            }
            else
            {
                btn_hideSel.interactable = false;
                btn_hideOther.interactable = false;
                btn_transparentSel.interactable = false;
                btn_transparentOther.interactable = false;
                btn_selectOther.interactable = false;

                SetButtonColor(btn_hideSel, Util.RGBToColor(104, 104, 104, 255));
                SetButtonColor(btn_hideOther, Util.RGBToColor(104, 104, 104, 255));
                SetButtonColor(btn_transparentSel, Util.RGBToColor(104, 104, 104, 255));
                SetButtonColor(btn_transparentOther, Util.RGBToColor(104, 104, 104, 255));
                SetButtonColor(btn_selectOther, Util.RGBToColor(104, 104, 104, 255));
            }
        }
        /// <summary>
        /// Tints the button image and, if one exists, its child Text named "Text". The child lookup
        /// runs twice: once to test for it and once to set it.
        /// </summary>
        void SetButtonColor(Button _button, Color _color)
        {
            _button.image.color = _color;
            if (_button.transform.FindChildByName<Text>("Text") != null)
            {
                _button.transform.FindChildByName<Text>("Text").color = _color;
            }

        }
        /// <summary>
        /// Called through LoadReset. A toggle that changes here fires its listener, so hide-off,
        /// drag-off and single-select are broadcast, and RightMultiBtnActive becomes false.
        /// </summary>
        void OnReset()
        {
            tg_drag.isOn = false;
            tg_selectMulti.isOn = false;
            tg_hide.isOn = false;
            tgGroup.SetAllTogglesOff();
        }
    }
}
