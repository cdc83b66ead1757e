/*
 * Provides the window title bar: close, maximize, restore and minimize buttons, plus a drag panel
 * that moves the window or toggles maximize on click. All window changes go through WinTools. A
 * pointer press on the panel arms dragging and records where the press happened. Each frame,
 * Update polls the window state to swap the maximize and restore buttons, and moves the window
 * while the button is held after the pointer has moved. The click handler ignores presses that
 * turned into drags.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO.Anatomy
{
    [CustomUIClass("AnatomyTopBar", typeof(AnatomyTopBar))]
    public class AnatomyTopBar : AnimationUIViewBase
    {
        ICameraController cameraController;
        IMessenger messenger;
        WinTools WinTools;

        GameObject dragPanel;

        Button btn_Close;
        Button btn_Max;
        Button btn_Win;
        Button btn_Min;

        Button btn_topBar;

        bool isWindowTrag = false;

        float curTragTime;
        public AnatomyTopBar()
        {
            this.UIDisType.mUIViewType = UI.UIViewType.UIViewVideo;
            this.UIDisType.mUIViewMode = UI.UIViewMode.UIViewModeNone;
            this.UIDisType.mUIPierceType = UI.UIPierceType.UIPierceTypeNone;

            cameraController = SimpleContext.Get<ICameraController>();
            messenger = SimpleContext.Get<IMessenger>();
            AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            WinTools = SimpleContext.Get<WinTools>();
            uiCanvas = MonoSingleton<UIManager>.Instance.CanvasObject;
            uiCanvasScaler = uiCanvas.GetComponent<CanvasScaler>();
        }

        protected AnatomyViewModel AnatomyViewModel;
        public override void InitView()
        {                                                              //--退出
            dragPanel = UIObject.transform.FindChildByName("DragPanel").gameObject;
            btn_Close = UIObject.transform.FindChildByName<Button>("Close");
            btn_Max = UIObject.transform.FindChildByName<Button>("Max");
            btn_Win = UIObject.transform.FindChildByName<Button>("Win");
            btn_Min = UIObject.transform.FindChildByName<Button>("Min");

            // Minimizes the window before asking the application to quit.
            btn_Close.onClick.AddListener(() => {
                WinTools.SetMin();
                Application.Quit();
            });
            btn_Max.onClick.AddListener(() =>
            {
                WinTools.SetMax();
              
            });
            btn_Min.onClick.AddListener(() =>
            {
                WinTools.SetMin();
            });
            btn_Win.onClick.AddListener(() =>
            {
                WinTools.SetRestore();

            });
            RegistButtonEvent("DragPanel", EventTriggerType.PointerDown, OnDragPanelPointerDown);
            RegistButtonEvent("DragPanel", EventTriggerType.PointerUp, OnDragPanelPointerUp);
            // The click reads isWindowDragged, which the press resets and Update sets. A press
            // that moved therefore does not also toggle between maximized and restored.
            RegistButtonEvent("DragPanel", EventTriggerType.PointerClick, (object p) =>
            {
                if (isWindowDragged)
                    return;
                if (!WinTools.IsMax)
                {
                    WinTools.SetMax();
                }
                else
                {
                    WinTools.SetRestore();
                }
            });
       
        }
        /// <summary>
        /// Returns early when no WinTools was registered. The state callback shows Win and hides
        /// Max, or the reverse, so exactly one of the two is visible.
        /// </summary>
        public override void Update()
        {
            if (WinTools == null)
                return;
            WinTools.GetWindowState((p) => { btn_Win.gameObject.SetActive(p); btn_Max.gameObject.SetActive(p == false); });
            if (isWindowTrag)
            {
                if (Input.GetMouseButtonDown(0))
                {

                }
                else if (Input.GetMouseButtonUp(0))
                {
                    // Uses the global mouse state, so releasing anywhere ends the drag, even
                    // without the panel's pointer-up event.
                    isWindowTrag = false;
                }
                else if (Input.GetMouseButton(0))
                {
                    // The window is dragged only once the pointer has moved since the press, so a
                    // click that does not move still toggles maximize.
                    if (Input.mousePosition != pressPosition)
                    {
                        isWindowDragged = true;
                        WinTools.DragWindow();
                    }
                }
            }



        }
        CanvasScaler uiCanvasScaler;
        GameObject uiCanvas;

        /// <summary>
        /// Each press starts as a possible click. The position is stored so Update can tell whether
        /// the pointer has moved since the press.
        /// </summary>
        void OnDragPanelPointerDown(object p)
        {
            curTragTime = Time.time;
            isWindowTrag = true;
            isWindowDragged = false;
            pressPosition = Input.mousePosition;


        }
        void OnDragPanelPointerUp(object p)
        {
            isWindowTrag = false;
        }
        bool isMax = false;
        bool isWindowDragged = false;
        Vector3 pressPosition;
    }
}
