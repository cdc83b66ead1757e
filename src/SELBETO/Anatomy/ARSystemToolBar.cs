/*
 * Builds a tool bar and a sliding name banner from prefabs and anchors both on the main UI canvas;
 * the tool bar is kept across scene loads. The constructor creates the UI and counts the bar's
 * children. It then publishes the bar's position and item height to AnatomyViewModel and listens
 * for the note controller closing. The cameraAction flag decides which buttons are visible; the AR
 * button flips it, or OnUpdateButtonState sets it. After each change the number of active children
 * is written back to systemToolCount. Dispose destroys the bar and removes its bindings and event
 * handlers.
 */
using DG.Tweening;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using SELBETO.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace SELBETO.Anatomy
{
    public class ARSystemToolBar : IDisposable
    {
        AnatomyUIController anatomyUIController;
        public Action<bool> ARCameraAction = null;
        /// <summary>
        /// True while AR camera mode is on; while it is set, SetTool leaves the buttons untouched.
        /// </summary>
        bool cameraAction = false;
        AnatomyViewModel anatomyViewModel;
        GameObject UIObject;
        Button button_exit;
        Toggle toggle_ui;
        Text toggle_text;
        Button button_AR;

        Button button_pen;
        GameObject simpleNamePanel;
        RectTransform simpPanelRect;
        Text txt_NameCN;
        /// <summary>
        /// Number of bar children that GetItemCount scans; the constructor replaces this default
        /// with the prefab's actual child count.
        /// </summary>
        int itemCount = 5;
        public ARSystemToolBar()
        {
            // OnCreate has to run first, because the next two steps read UIObject, which it
            // instantiates.
            OnCreate();
            itemCount = UIObject.transform.childCount;
            SetSystemToolBar();
            // When the note view closes, Show calls SetTool(false), which hides the pen, toggle
            // and AR buttons unless camera mode is on.
            NoteController.Instance.OnClose += Show;
            anatomyUIController = SimpleContext.Get<AnatomyUIController>();
        }

        void OnCreate()
        {
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            // The banner text follows the ModelInfo model.
            anatomyViewModel.Bind<ModelInfomation>("ModelInfo", UpdatePanel);
            // A completed model load may reveal the AR button; see OnARBtnState.
            anatomyViewModel.LoadModelCompleted += OnARBtnState;

            UIObject = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefab/MainScene/ARSystemToolBar"));
            MonoBehaviour.DontDestroyOnLoad(UIObject);
            UIUtil.AnchorUIChild(MonoSingleton<UIManager>.Instance.CanvasObject, UIObject);
            UIObject.transform.SetSiblingIndex((int)SiblingIndex.UINode.Top);

            toggle_text = UIObject.transform.FindChildByName<Text>("toogle_text");
            toggle_text.text = "隐 藏";
            toggle_ui = UIObject.transform.FindChildByName<Toggle>("Toggle"); 
            // This is set before the listener is added, so it does not run the handler, which uses
            // button_pen and button_AR before they are assigned below.
            toggle_ui.isOn = false;
            // When on, the banner slides down, the pen and AR buttons hide, and the controller is
            // told to hide its UI; when off, all three are reversed.
            toggle_ui.onValueChanged.AddListener((p) =>
            {
                
                if (!p)
                {
                    HideSimplePanel();                  
                    toggle_text.text = "隐 藏";                          
                }
                else
                {
                    ShowSimplePanel(); 
                    toggle_text.text = "转 动";                                    
                }
                button_pen.gameObject.SetActive(!p);
                button_AR.gameObject.SetActive(!p);
                SimpleContext.Get<AnatomyUIController>().OnHideUI(p);                
            });           
            button_pen = UIObject.transform.FindChildByName<Button>("Button_Pen");
            button_pen.onClick.AddListener(OnNote);
            button_exit = UIObject.transform.FindChildByName<Button>("Button_Quit");
            button_exit.onClick.AddListener(() => {
                // AppQuit is optional, and the banner is hidden either way.
                if (anatomyViewModel.AppQuit != null)
                {
                    anatomyViewModel.AppQuit();
                }
                HideSimplePanel();
            });
            button_AR = UIObject.transform.FindChildByName<Button>("Button_AR");
            button_AR.onClick.AddListener(OnCameraAction);
            // The banner is its own canvas child rather than a child of UIObject, so GetItemCount
            // never counts it.
            simpleNamePanel = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefab/System/SimpleNamePanel"));
            UIUtil.AnchorUIChild(MonoSingleton<UIManager>.Instance.CanvasObject, simpleNamePanel);
            simpleNamePanel.transform.SetSiblingIndex((int)SiblingIndex.UINode.Top);
            simpPanelRect = simpleNamePanel.transform as RectTransform;
            txt_NameCN = simpleNamePanel.GetComponentInChildren<Text>();
        }
        void Show()
        {
            SetTool(false);
        }
        // true 显示 
        // false 隐藏
        void SetTool(bool op)
        {
            if(cameraAction)
            {
                return;
            }
            button_pen.gameObject.SetActive(op);
            toggle_ui.gameObject.SetActive(op);
            button_AR.gameObject.SetActive(op);
        }
        /// <summary>
        /// A null new value leaves the last shown name in place.
        /// </summary>
        void UpdatePanel(ModelInfomation _old, ModelInfomation _new)
        {
            ModelInfomation modelInfo = _new;
            if (modelInfo == null)
                return;
            txt_NameCN.text = modelInfo.NameCN;
        }
        /// <summary>
        /// DOTween moves the banner's anchored Y to -15 over 0.36 s; HideSimplePanel moves it to 75
        /// over the same duration.
        /// </summary>
        void ShowSimplePanel()
        {
            simpPanelRect.DOAnchorPosY(-15, 0.36f);
        }
        void HideSimplePanel()
        {
            simpPanelRect.DOAnchorPosY(75, 0.36f);
        }
        void SetSystemToolBar()
        {

            // Item height is one button's height plus the layout spacing; for example, a 60-unit
            // button with 10 spacing gives 70 per item.
            anatomyViewModel.systemToolPos = UIObject.GetComponent<RectTransform>().anchoredPosition;
            anatomyViewModel.systemToolItemHeight = UIObject.transform.FindChildByName<RectTransform>("Button_Pen").rect.height + UIObject.GetComponent<VerticalLayoutGroup>().spacing;

        }
        /// <summary>
        /// The blue AR icon marks camera mode and the gray one normal mode. Entering camera mode
        /// also retracts the banner and unchecks the toggle; if the toggle was on, Unity raises
        /// onValueChanged and the toggle handler runs as well.
        /// </summary>
        void SetButtonARState()
        {
            if (cameraAction)
            {
                button_AR.transform.FindChildByName<Image>("ar_blue").enabled = true;
                button_AR.transform.FindChildByName<Image>("ar_gray").enabled = false;
                HideSimplePanel();
                toggle_ui.isOn = false;                             
            }
            else
            {
                button_AR.transform.FindChildByName<Image>("ar_blue").enabled = false;
                button_AR.transform.FindChildByName<Image>("ar_gray").enabled = true;
            }

        }
        
        /// <summary>
        /// Enters camera mode (true) or leaves it (false). In camera mode only the AR button can
        /// stay visible, and only when a model bundle name is set; outside it, exit, pen and toggle
        /// show and AR hides. The active count is republished afterwards.
        /// </summary>
        public void OnUpdateButtonState(bool op)
        {
            cameraAction = op;
            if (cameraAction)
            {
                button_exit.gameObject.SetActive(false);
                button_pen.gameObject.SetActive(false);
                toggle_ui.gameObject.SetActive(false);

                // 有AR初始模型
                if(String.IsNullOrEmpty(AnatomyManager.Instance.currentBundleName))
                {
                    button_AR.gameObject.SetActive(false);
                }
                else
                {
                    button_AR.gameObject.SetActive(true);
                }      
            }
            else
            {
                button_exit.gameObject.SetActive(true);
                button_pen.gameObject.SetActive(true);
                toggle_ui.gameObject.SetActive(true);
                button_AR.gameObject.SetActive(false);                                       
            }

            anatomyViewModel.systemToolCount.Value = GetItemCount();
            SetButtonARState();
        }
        /// <summary>
        /// When a model finishes loading during camera mode, the AR button is shown and the count
        /// is refreshed.
        /// </summary>
        void OnARBtnState()
        {
            if (cameraAction)
            {                
                button_AR.gameObject.SetActive(true);              
                anatomyViewModel.systemToolCount.Value = GetItemCount();
            }        
        }

        /// <summary>
        /// Counts children whose activeSelf is set, ignoring the parents' state; with five children
        /// of which three are hidden, it returns 2.
        /// </summary>
        int GetItemCount()
        {
            int count = 0;
            for (int i = 0; i < itemCount; i +=1)
            {
                if(UIObject.transform.GetChild(i).gameObject.activeSelf)
                {
                    count += 1;
                }
            }
            return count;
        }

        #region IDisposable Support
        private bool disposedValue = false; // 要检测冗余调用
        protected virtual void Dispose(bool disposing)
        {
            // The flag turns repeat calls into no-ops.
            if (!disposedValue)
            {
                GameObject.DestroyImmediate(UIObject);
                anatomyViewModel.UnBind<ModelInfomation>("ModelInfo", UpdatePanel);
                anatomyViewModel.LoadModelCompleted -= OnARBtnState;
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            // This runs on every call, outside the disposedValue guard.
            NoteController.Instance.OnClose -= Show;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Opens notes, then shows the pen, toggle and AR buttons unless camera mode is on; when
        /// the note closes, Show hides them again.
        /// </summary>
        void OnNote()
        {
            anatomyUIController.OnNote();
            SetTool(true);
        }
        void OnClose()
        {
            if (anatomyViewModel.AppQuit != null)
            {
                anatomyViewModel.AppQuit();
            }
            HideSimplePanel();

        }
        /// <summary>
        /// Does nothing unless a listener is attached to ARCameraAction. Otherwise it flips camera
        /// mode, reports the new state, then updates the AR icon and banner.
        /// </summary>
        void OnCameraAction()
        {
            if (ARCameraAction != null)
            {
                if (cameraAction) { cameraAction = false; }
                else
                {
                    cameraAction = true;
                }
                ARCameraAction(cameraAction);
                SetButtonARState();
            }

        }
        #endregion
    }
}
