/*
 * Builds the persistent tool bar and the name panel under the UI canvas and drives them from
 * AnatomyViewModel and AnatomyUIController. The constructor runs OnCreate first because
 * SetSystemToolBar reads the bar object and the view model that OnCreate sets. The UI toggle moves
 * the name panel and hides or shows the pen button. The pen hides both tools until NoteController
 * raises OnClose, which shows them again. The ModelInfo binding keeps the panel text on the
 * current model's name until Dispose unbinds it.
 */
using SELBETO.UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Loxodon.Framework.ViewModels;

namespace SELBETO.Anatomy
{
    public class SystemToolBar : System.IDisposable
    {

        private AnatomyUIController anatomyUIController;
        private AnatomyViewModel anatomyViewModel;


        private GameObject UIObject;
        private Toggle toggle_ui;
        private Text toggle_text;
        private Button button_pen;
        private GameObject simpleNamePanel;
        private RectTransform simpPanelRect;
        private Text txt_NameCN;



        public SystemToolBar()
        {
            OnCreate();
            SetSystemToolBar();
            anatomyUIController = SimpleContext.Get<AnatomyUIController>();
            NoteController.Instance.OnClose += Show;
        }


        /// <summary>
        /// The bar is kept across scene loads and placed first among the canvas children, with the
        /// name panel second. isOn is set before the listener is added, so the handler does not run
        /// for the starting state.
        /// </summary>
        private void OnCreate()
        {
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            anatomyViewModel.Bind<ModelInfomation>("ModelInfo", UpdatePanel);

            UIObject = GameObject.Instantiate(Resources.Load<GameObject>("UIView/SystemToolBar01"));
            GameObject.DontDestroyOnLoad(UIObject);

            UIUtil.AnchorUIChild(UIManager.Instance.CanvasObject, UIObject);
            UIObject.transform.SetSiblingIndex(0);

            toggle_text = UIObject.transform.FindChildByName<Text>("Toggle_Text");
            toggle_text.text = "简洁";
            toggle_ui = UIObject.transform.FindChildByName<Toggle>("Toggle_UI");
            toggle_ui.isOn = true;
            toggle_ui.onValueChanged.AddListener(OnClickSimpleUI);


            button_pen = UIObject.transform.FindChildByName<Button>("Button_Pen");
            button_pen.onClick.AddListener(OnClickPen);

            simpleNamePanel = GameObject.Instantiate(Resources.Load<GameObject>("UIView/SimpleNamePanel"));
            UIUtil.AnchorUIChild(UIManager.Instance.CanvasObject, simpleNamePanel);
            simpleNamePanel.transform.SetSiblingIndex(1);
            simpPanelRect = simpleNamePanel.transform as RectTransform;
            txt_NameCN = simpleNamePanel.GetComponentInChildren<Text>();
        }


        private void Show()
        {
            SetTool(true);
        }


        private void SetTool(bool op)
        {
            button_pen.gameObject.SetActive(op);
            toggle_ui.gameObject.SetActive(op);
        }


        /// <summary>
        /// Publishes the bar's layout to the view model: its child count, its anchored position,
        /// and the height of one item. That height is the pen button's height plus the layout
        /// spacing, e.g. 60 + 10 = 70.
        /// </summary>
        private void SetSystemToolBar()
        {

            anatomyViewModel.systemToolCount.Value = UIObject.transform.childCount;
            anatomyViewModel.systemToolPos = UIObject.GetComponent<RectTransform>().anchoredPosition;
            anatomyViewModel.systemToolItemHeight = (UIObject.transform.FindChildByName<RectTransform>("Button_Pen").rect.height + UIObject.GetComponent<VerticalLayoutGroup>().spacing);
        }


        /// <summary>
        /// A null new value leaves the previous name shown.
        /// </summary>
        private void UpdatePanel(ModelInfomation _old, ModelInfomation _new)
        {
            ModelInfomation newValue = _new;
            if(newValue == null)
            {
                return;
            }
            txt_NameCN.text = newValue.NameCN;
        }

        /// <summary>
        /// Both moves tween the panel's anchored Y over 0.2 seconds, to 80 here and to 146 in
        /// HideSimplePanel, without snapping to whole values.
        /// </summary>
        private void ShowSimplePanel()
        {
            simpPanelRect.DOAnchorPosY(80, 0.2f, false);
        }

        private void HideSimplePanel()
        {
            simpPanelRect.DOAnchorPosY(146, 0.2f, false);
        }




        public void OnUpdate()
        {

        }



        #region - Dispose - 
        private bool disposedValue;//默认值为false

        /// <summary>
        /// disposedValue makes later calls do nothing, so the bar is destroyed and the binding
        /// removed only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // 释放所有未托管的资源
                if (UIObject != null)
                {
                    UnityEngine.Object.DestroyImmediate(UIObject);
                }
                anatomyViewModel.UnBind<ModelInfomation>("ModelInfo", UpdatePanel);
                disposedValue = true;
            }
        }

        /// <summary>
        /// The unsubscribe runs on every call; removing a handler that is no longer attached leaves
        /// the event unchanged.
        /// </summary>
        public void Dispose()
        {
            NoteController.Instance.OnClose -= Show;
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);//通知垃圾回收器不要调用类的终结器
        }
        #endregion



        #region - 事件监听 -
        /// <summary>
        /// When on, this shows the name panel, hides the pen button and passes true to the
        /// controller's OnHideUI. When off, it does the reverse of each step.
        /// </summary>
        private void OnClickSimpleUI(bool p)
        {
            if (p)
            {
                ShowSimplePanel();
                toggle_text.text = "复杂";
            }
            else
            {
                HideSimplePanel();
                toggle_text.text = "简洁";
            }
            button_pen.gameObject.SetActive(p == true?false:true);
            SimpleContext.Get<AnatomyUIController>().OnHideUI(p);

        }


        /// <summary>
        /// Hides both tools while a note is open; Show, run from NoteController.OnClose, brings
        /// them back.
        /// </summary>
        private void OnClickPen()
        {
            anatomyUIController.OnNote();
            SetTool(false);
        }

        #endregion
    }
}
