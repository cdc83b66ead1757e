/*
 * Full-screen panel (HideOther) for heart animation playback that moves the camera to a fixed
 * preset while visible and lets a slider scrub the animation. Two AnimationViewModel values drive
 * the slider, and the slider writes back only while the user drags it. Any change to
 * EnableHeartPlay closes the panel. Hiding restores the camera to the view model's current camera
 * data.
 */
using DG.Tweening;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using SELBETO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace SELBETO.Anatomy
{
    [CustomUIClass("AnimationHeartPlayPanel", typeof(AnimationHeartPlayPanel))]
    public class AnimationHeartPlayPanel : UIViewBase
    {
        protected AnatomyViewModel AnatomyViewModel = null;
        private AnimationViewModel animVM;
        private bool isDragSlider = false;
        private Slider progressSlider;
        private GameObject uiCanvas;
        private CanvasScaler uiCanvasScaler;
        private RectTransform rectTran;
        private Vector3 anchoredPosition;
        /// <summary>
        /// Canvas scale seen at the last Update; because it starts at 0, the first Update always
        /// applies scaling.
        /// </summary>
        private float lastScale;

        CameraBasicData initCameraPos;
        public AnimationHeartPlayPanel()
        {
            UIPath = "UIPrefab/System/AnimationHeartPlayPanel";
            UIDisType.mUIViewType = UIViewType.Normal;
            UIDisType.mUIViewMode = UIViewMode.HideOther;
            UIDisType.mUIPierceType = UIPierceType.PUC;
        }
        public override void InitView()
        {
            base.InitView();
            AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            animVM = ViewModelBinder.Get<AnimationViewModel>();
            AnatomyViewModel.Bind<bool>("EnableHeartPlay", OnEnableHeartPlay);
            animVM.Bind<float>("OnAnimationLength", OnSeek);
            animVM.Bind<float>("AnimSeekValue", OnSeek);
            progressSlider = UIObject.transform.FindChildByName<Slider>("Slider");
            uiCanvas = MonoSingleton<UIManager>.Instance.CanvasObject;
            uiCanvasScaler = uiCanvas.GetComponent<CanvasScaler>();
            rectTran = UIObject.GetComponent<RectTransform>();
            // Baseline position captured once; Update scales this value rather than the current
            // one, so repeated changes do not compound.
            anchoredPosition = rectTran.anchoredPosition;
            initCameraPos = new CameraBasicData { InitAngle = new Vector3(111, -7, 0), InitDis = 270, Position = new Vector3(0, 39, 0) };
            // Gated on isDragSlider so values pushed in by OnSeek are not written back to the view
            // model.
            progressSlider.onValueChanged.AddListener((o) => {
                if (isDragSlider)
                {
                    animVM.AnimInvertSeekValue.Value = o;
                    animVM.AnimSeekValue.Value = o;
                }
            });
            // Dragging pauses playback and dispatches event 3023 with the model name and true; the
            // end of the drag sends false and does not resume playback.
            RegistButtonEvent(progressSlider.gameObject, EventTriggerType.BeginDrag, (o) => {
                isDragSlider = true;
                animVM.Pause();
                ManagerCenter.Dispatch(3023,Model.Name,true);
            });
            RegistButtonEvent(progressSlider.gameObject, EventTriggerType.EndDrag, (o) =>
            {
                isDragSlider = false;
                ManagerCenter.Dispatch(3023, Model.Name, false);
            });
        }
        void OnSeek(float _old, float _new)
        {
            Debug.Log(_new);
            if (progressSlider != null)
            {
                progressSlider.value = _new;
            }
        }
        /// <summary>
        /// Both values are ignored; any change hides the panel.
        /// </summary>
        void OnEnableHeartPlay(bool _oldEnable, bool _newEnable)
        {
            MonoSingleton<UIManager>.Instance.HideUI("AnimationHeartPlayPanel");
        }
        public override void Update()
        {
            base.Update();
            // A scale factor s above 1 gives 1/s, e.g. 2 → 0.5; otherwise it gives (s - 0.6)/s,
            // e.g. 1 → 0.4 and 0.8 → 0.25. Both position and local scale use the result.
            if (lastScale != uiCanvasScaler.scaleFactor)
            {
                var scaleFactor = uiCanvasScaler.scaleFactor > 1 ?
                    (1 / uiCanvasScaler.scaleFactor) :
                    (uiCanvasScaler.scaleFactor - 0.6f) / uiCanvasScaler.scaleFactor;

                Debug.Log(rectTran.anchoredPosition);
                rectTran.anchoredPosition = new Vector3(anchoredPosition.x * scaleFactor,
                    anchoredPosition.y * scaleFactor, 0);
                rectTran.localScale = scaleFactor * Vector3.one;
                lastScale = uiCanvasScaler.scaleFactor;
            }
        }
        public override void ShowView(System.Action _action = null)
        {
            base.ShowView(_action);
            // Applies the fixed camera preset built in InitView.
            SimpleContext.Get<ICameraController>().SetCameraData(initCameraPos);
            
        }
        public override void HideView(System.Action _action = null)
        {
            base.HideView(_action);
            SimpleContext.Get<ICameraController>().SetCameraData(AnatomyViewModel.CurrentCameraBasicData.Value);
        }
        public override void Dispose()
        {
            base.Dispose();
            AnatomyViewModel.UnBind<bool>("EnableHeartPlay", OnEnableHeartPlay);
            animVM.UnBind<float>("OnAnimationLength", OnSeek);
            animVM.UnBind<float>("AnimSeekValue", OnSeek);
        }

    }
}
