/*
 * Runs the tool bar with the mark point, hot point, animation and menu controls, and moves the bar
 * vertically according to the system tool count. The toggles forward to AnatomyUIController or
 * dispatch panel add and remove calls through ManagerCenter. Turning on mark point, hot point or
 * the menu also sends a menu list built from the current model to an IMenuListMsg, if one is
 * registered. The view model drives the bar back through events, delegates and two bindings.
 * InitView wires these up, UpdateView re-adds some of them and repositions the bar, and Dispose
 * unwires them.
 */
using DG.Tweening;
using SELBETO.Anatomy;
using SELBETO.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO.Anatomy
{
    [CustomUIClass("AnatomyToolBar", typeof(AnatomyToolBar))]
    public class AnatomyToolBar : AnimationUIViewBase
    {
        AnatomyUIController anatomyUIController;
        private IMessenger messenger;
        protected AnatomyViewModel AnatomyViewModel;

        Toggle tg_markpoint;
        Toggle tg_hotpoint;
        Button tg_hotpointMenu;
        ToggleGroup tgGroup;
        /// <summary>
        /// Tracks whether the menu button is open. Each click flips it, and MenuUIBtnActive can set
        /// it directly.
        /// </summary>
        bool menuBtn = false;
        Toggle btn_anim;
        public AnatomyToolBar()
        {
            this.UIDisType.mUIViewType = UI.UIViewType.UIViewVideo;
            this.UIDisType.mUIViewMode = UI.UIViewMode.UIViewModeNone;
            this.UIDisType.mUIPierceType = UI.UIPierceType.UIPierceTypeNone;

            messenger =SimpleContext.Get<IMessenger>();
            AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            anatomyUIController = SimpleContext.Get<AnatomyUIController>();
        }
        public override void InitView()
        {
            AnatomyViewModel.LoadReset += OnReset;
            tgGroup = UIObject.GetComponent<ToggleGroup>();
            tg_markpoint = UIObject.transform.FindChildByName<Toggle>("MarkPoint");
            tg_hotpoint = UIObject.transform.FindChildByName<Toggle>("HotPoint");
            // This is a plain Button, so its open or closed state is kept in menuBtn rather than
            // on the control.
            tg_hotpointMenu= UIObject.transform.FindChildByName<Button>("MenuBtn");

            tg_markpoint.onValueChanged.AddListener(OnMarkPoint);
            tg_hotpoint.onValueChanged.AddListener(OnHotPoint);
            menuBtn = false;
            tg_hotpointMenu.onClick.AddListener(OnMenuBnt);
            // The events use +=, so other subscribers are kept. The four UIBtnActive delegates
            // below are assigned instead, which replaces any existing handler, and Dispose sets
            // them back to null.
            AnatomyViewModel.SetEnableHotpoint += OnEnableHotpintButton;
            AnatomyViewModel.SetEnableMarkpoint += OnEnableMarkpointButton;
            AnatomyViewModel.SetEnableMemuBtn += SetEnableMemuBtn;
            AnatomyViewModel.MarkUIBtnActive = OnEnableMarkToggle;
            AnatomyViewModel.HotUIBtnActive = OnEnableHotToggle;
            AnatomyViewModel.AnimUIBtnActive = OnEnableAnimToggle;
            AnatomyViewModel.MenuUIBtnActive = OnEnableMenuBtn;
            AnatomyViewModel.Bind<bool>(ANATOMY_VMP.SYSTEMMODELON, OnEnableAnimButton);
            // The tool count binding moves the bar each time the number of system tools changes.
            AnatomyViewModel.Bind<int>(ANATOMY_VMP.SYSTEMTOOLCOUNT, OnToolBarPosChange);

            btn_anim = UIObject.transform.FindChildByName<Toggle>("Anim");
            btn_anim.onValueChanged.AddListener(OnAnimButton);
            // The animation toggle starts hidden until SYSTEMMODELON reports true.
            OnEnableAnimButton(false, false);
        }
        public override void UpdateView(object _uiData = null)
        {
            Debug.Log("AnatomyToolBar.UpdateView");
            base.UpdateView(_uiData);
            // A null SetEnableHotpoint is treated as a sign that the handlers were removed, as
            // Dispose does. Only the hot point, mark point and system-model hooks are added again
            // here. SetEnableMemuBtn, LoadReset, the tool count binding and the UIBtnActive
            // delegates are not restored.
            if (AnatomyViewModel.SetEnableHotpoint == null)
            {
                Debug.Log("AnatomyToolBar.UpdateView ----------------------------------------------------bind");
                AnatomyViewModel.SetEnableHotpoint += OnEnableHotpintButton;
                AnatomyViewModel.SetEnableMarkpoint += OnEnableMarkpointButton;
                AnatomyViewModel.Bind<bool>(ANATOMY_VMP.SYSTEMMODELON, OnEnableAnimButton);
            }
            // Repositions the bar with the current count even when the count has not changed.
            OnToolBarPosChange(0, AnatomyViewModel.systemToolCount.Value);
        }

        /// <summary>
        /// Ignores both arguments and reads systemToolCount directly. For example, with item height
        /// 60, count 3 and base position (100, 500), y = 500 − 180 = 320, so the bar is placed at
        /// (100, 320).
        /// </summary>
        void OnToolBarPosChange(int oldValue, int newValue)
        {
            Debug.Log("工具栏改变基准位置----------------"+ newValue);
            float fMove = AnatomyViewModel.systemToolItemHeight * AnatomyViewModel.systemToolCount.Value;
            fMove = AnatomyViewModel.systemToolPos.y - fMove;
            UIObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(AnatomyViewModel.systemToolPos.x, fMove);
        }

        /// <summary>
        /// Each toggle that is on is switched off before freezing. Their listeners then hide mark
        /// or hot points and dispatch removal of AnimationPanel.
        /// </summary>
        public override void FreezeView()
        {
            if (tg_markpoint.isOn) tg_markpoint.isOn = false;
            if (tg_hotpoint.isOn) tg_hotpoint.isOn = false;
            if (btn_anim.isOn) btn_anim.isOn = false;
            base.FreezeView();
        }
        public override void HideView(Action _action = null)
        {
            base.HideView(_action);

        }
        void HideMobielTreeMenuPanel(bool op)
        {
        }
        public override void Dispose()
        {
            base.Dispose();
            AnatomyViewModel.LoadReset -= OnReset;
            AnatomyViewModel.UnBind<bool>(ANATOMY_VMP.SYSTEMMODELON, OnEnableAnimButton);
            AnatomyViewModel.UnBind<int>(ANATOMY_VMP.SYSTEMTOOLCOUNT, OnToolBarPosChange);
            AnatomyViewModel.SetEnableHotpoint -= OnEnableHotpintButton;
            AnatomyViewModel.SetEnableMarkpoint -= OnEnableMarkpointButton;
            AnatomyViewModel.SetEnableMemuBtn -= SetEnableMemuBtn;
            AnatomyViewModel.MarkUIBtnActive = null;
            AnatomyViewModel.HotUIBtnActive = null;
            AnatomyViewModel.AnimUIBtnActive = null;
            AnatomyViewModel.MenuUIBtnActive = null;
        }
        void OnReset()
        {
            tgGroup.SetAllTogglesOff();
            tg_markpoint.isOn = false;
            btn_anim.isOn = false;
            tg_hotpoint.isOn = false;
        }
        /// <summary>
        /// The toggle is switched off before it is shown or hidden, so a hidden toggle does not
        /// stay on. If it was on, this fires OnMarkPoint(false).
        /// </summary>
        void OnEnableMarkpointButton(bool _newEnable)
        {
            Debug.Log("OnEnableMarkpointButton" + _newEnable.ToString());
            tg_markpoint.isOn = false;
            tg_markpoint.gameObject.SetActive(_newEnable);
        }
        void OnEnableHotpintButton(bool _newEnable)
        {
            Debug.Log("OnEnableMarkpointButton" + _newEnable.ToString());
            // Same order as the mark point case. A toggle that was on fires OnHotPoint(false)
            // before it is hidden.
            tg_hotpoint.isOn = false;
            tg_hotpoint.gameObject.SetActive(_newEnable);
        }
        void SetEnableMemuBtn(bool _value)
        {
            tg_hotpointMenu.gameObject.SetActive(_value);
        }
        void OnEnableAnimButton(bool _oldEnable, bool _newEnable)
        {
            btn_anim.gameObject.SetActive(_newEnable);
        }
        /// <summary>
        /// Setting isOn here runs the same listener that a user click would.
        /// </summary>
        void OnEnableMarkToggle(bool op)
        {
            if (tg_markpoint.isOn != op)
            {
                tg_markpoint.isOn = op;
            }
        }
        void OnEnableHotToggle(bool op)
        {
            if (tg_hotpoint.isOn != op)
            {
                tg_hotpoint.isOn = op;
            }
        }
        void OnEnableAnimToggle(bool op)
        {
            if (btn_anim.isOn != op)
            {
                btn_anim.isOn = op;
            }
        }
        void OnEnableMenuBtn(bool op)
        {
            // Only records the state; nothing is sent until the next click reads it.
            menuBtn = op;
        }
        /// <summary>
        /// Shows or hides mark points first. When turned on, it sends the list built from the
        /// current model's extension info to IMenuListMsg. If no IMenuListMsg is registered,
        /// nothing is sent.
        /// </summary>
        void OnMarkPoint(bool o)
        {
            anatomyUIController.OnMarkPoint(o);
            if (o)
            {
                var menuCtrl = SimpleContext.Get<IMenuListMsg>();
                if (menuCtrl != null)
                {
                    var list = Singleton<ModelMenuMsgControl>.Instance.GetListByMExtension(MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelExtensionInfoList);
                    Singleton<ModelMenuMsgControl>.Instance.SendMsgBy(list,menuCtrl);
                }
            }
            HideMobielTreeMenuPanel(o);
        }
        /// <summary>
        /// Unlike OnMarkPoint, this sends the current model's tree menu data list as it is, and
        /// calls the controller last.
        /// </summary>
        void OnHotPoint(bool o)
        {
            if (o)
            {
                var menuCtrl = SimpleContext.Get<IMenuListMsg>();
                if (menuCtrl != null)
                {
                    Singleton<ModelMenuMsgControl>.Instance.SendMsgBy(MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.TreeMenuDataList, menuCtrl);
                }
            }
            HideMobielTreeMenuPanel(o);
            anatomyUIController.OnHotPoint(o);

        }
        /// <summary>
        /// Each click flips menuBtn. Opening sends the same extension-based list as mark point;
        /// closing sends nothing.
        /// </summary>
        void OnMenuBnt()
        {
            menuBtn = (menuBtn == false) ? true : false;
            HideMobielTreeMenuPanel(menuBtn);
            if (menuBtn)
            {
                var menuCtrl = SimpleContext.Get<IMenuListMsg>();
                if (menuCtrl != null)
                {
                    var list = Singleton<ModelMenuMsgControl>.Instance.GetListByMExtension(MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelExtensionInfoList);
                    Singleton<ModelMenuMsgControl>.Instance.SendMsgBy(list, menuCtrl);
                }
            }
        }

        /// <summary>
        /// On adds, and off removes, the panel named AnimationPanel in the Anatomy area.
        /// </summary>
        void OnAnimButton(bool o)
        {
            if (o)
            {
                ManagerCenter.Dispatch(AreaCode.Anatomy, DataField.ANATOMY_MODEL_ADD, "AnimationPanel");
            }
            else
            {
                ManagerCenter.Dispatch(AreaCode.Anatomy, DataField.ANATOMY_MODEL_DEL, "AnimationPanel");
            }
            HideMobielTreeMenuPanel(o);
        }
    }

}
