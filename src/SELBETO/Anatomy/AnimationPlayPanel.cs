/*
 * Playback controls for model animations, driven through AnimationViewModel: play/pause, a scrub
 * slider and a close button. ShowView binds the play state and length values. UpdateView either
 * starts playback (no list or one clip) or shows a clip menu, and requests a companion UI named by
 * the first list entry via event 3002. Hiding or freezing runs Close, which unbinds, resets the
 * slider and buttons, and stops the animation; HideView also dispatches 3003 for the companion UI
 * name.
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
    [CustomUIClass("AnimationPlayPanel", typeof(AnimationPlayPanel))]
    public class AnimationPlayPanel : AnimationUIViewBase
    {
        protected AnatomyViewModel AnatomyViewModel = null;
        private AnimationViewModel animVM;
        private Button buttonPlay;
        private Button buttonPause;
        private Slider progressSlider;
        /// <summary>
        /// Content of the first animation list entry last requested via 3002; 3003 is sent for it
        /// when it changes or goes away.
        /// </summary>
        private string animUIName;
        private Button buttonClose;
        private bool isDragSlider = false;

        public AnimationPlayPanel()
        {
            UIDisType.mUIViewType = UIViewType.Normal;
            UIDisType.mUIViewMode = UIViewMode.NoHideOther;
            UIDisType.mUIPierceType = UIPierceType.PUC;

            AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            animVM = ViewModelBinder.Get<AnimationViewModel>();
        }
        public override void InitView()
        {
            base.InitView();
            buttonPlay = UIObject.transform.FindChildByName<Button>("Animation_Play");
            buttonPause = UIObject.transform.FindChildByName<Button>("Animation_Pause");
            progressSlider = UIObject.transform.FindChildByName<Slider>("Slider");
            // The buttons are switched by scale rather than SetActive, so both stay active; the
            // pause button is visible first.
            buttonPlay.transform.localScale = Vector3.zero;
            buttonPause.transform.localScale = Vector3.one;
            buttonPlay.onClick.AddListener(() =>
            {
                Play();
            });

            buttonPause.onClick.AddListener(() =>
            {
                // Pauses only when the view model reports playing and a Pause handler is attached.
                if (!animVM.IsAnimationPlay.Value)
                    return;
                if (animVM.Pause != null)
                {
                    animVM.Pause();
                }
            });
            // Writes only AnimInvertSeekValue, and only while dragging; values set by OnSeek are
            // not passed on.
            progressSlider.onValueChanged.AddListener((o) => {
                if (isDragSlider)
                    animVM.AnimInvertSeekValue.Value = o;
            });
            RegistButtonEvent(progressSlider.gameObject, EventTriggerType.BeginDrag, (o) => {
                isDragSlider = true;
                animVM.Pause();
                ManagerCenter.Dispatch(3023, Model.Name, true);
            });
            // Resumes only if the view model still reports playing after the drag.
            RegistButtonEvent(progressSlider.gameObject, EventTriggerType.EndDrag, (o) =>
            {
                ManagerCenter.Dispatch(3023, Model.Name, false);
                isDragSlider = false;
                if (!animVM.IsAnimationPlay.Value)
                    return;
                animVM.Play();                
            });
            buttonClose = UIObject.transform.FindChildByName<Button>("Close");
            buttonClose.onClick.AddListener(() => {
                AnatomyViewModel.AnimUIBtnActive(false);
                Debug.Log("Close Btn Active");
            });
        }     
        private void SetBackEnable(int _old, int _new)
        {
            
        }
        /// <summary>
        /// Binding callback for IsAnimationPlay: playing shows the pause button, stopped shows the
        /// play button.
        /// </summary>
        private void PlayAnimation(bool _old, bool _new)
        {
            if (_new == true)
            {
                buttonPlay.transform.localScale = Vector3.zero;
                buttonPause.transform.localScale = Vector3.one;
            }
            else
            {
                buttonPlay.transform.localScale = Vector3.one;
                buttonPause.transform.localScale = Vector3.zero;
            }
        }
        public override void ShowView(System.Action _action = null)
        {
            base.ShowView(_action);
            Debug.Log("AnimationPlayPanel ShowView");
            animVM.Bind<float>("OnAnimationLength", OnSeek);
            animVM.Bind<bool>("IsAnimationPlay", PlayAnimation);
            // Reset is unsubscribed in Dispose, not in Close.
            animVM.Reset += OnReset;
        }
        public override void UpdateView(object _uiData = null)
        {
            base.UpdateView(_uiData);
            OnListButtonEnable();
            SetUIByModel();
        }
        /// <summary>
        /// Freezing tears down playback the same way hiding does, but without the 3003 dispatch.
        /// </summary>
        public override void FreezeView()
        {
            Close();
            base.FreezeView();
        }
        public override void HideView(System.Action _action = null)
        {
            Close();
            base.HideView(_action);
            // animUIName is kept here, so a later UpdateView with the same first entry sends no
            // 3003 for it.
            if (!string.IsNullOrEmpty(animUIName))
            {
                ManagerCenter.Dispatch(3003,"UIName",animUIName);
            }
        }

        /// <summary>
        /// Unbinds before resetting the slider and buttons. It then calls Reset, which runs OnReset
        /// when subscribed, and Stop, each only if attached.
        /// </summary>
        void Close()
        {
            animVM.UnBind<float>("OnAnimationLength", OnSeek);
            animVM.UnBind<bool>("IsAnimationPlay", PlayAnimation);
            progressSlider.value = 0;
            PlayAnimation(true, false);
            if (animVM.Reset != null)
            {
                animVM.Reset();
            }

            if (animVM.Stop != null)
            {
                animVM.Stop();
            }
        }

        public override void Dispose()
        {
            animVM.Stop();
            base.Dispose();   
                animVM.UnBind<float>("OnAnimationLength", OnSeek);
            animVM.UnBind<bool>("IsAnimationPlay", PlayAnimation);
            animVM.Reset -= OnReset;
        }
        void OnSeek(float _old,float _new)
        {
            progressSlider.value = _new;
        }
        /// <summary>
        /// Reset handler: moves the slider back to 0 and stops the animation.
        /// </summary>
        void OnReset()
        {
            progressSlider.value = 0;
            if (animVM.Stop != null)
            {
                animVM.Stop();
            }
        }
        /// <summary>
        /// With no list or at most one clip, playback starts at once and the close button hides;
        /// with three clips, for example, the clip menu is shown instead.
        /// </summary>
        void OnListButtonEnable()
        {
            AnimationListInfo listInfo = animVM.AnimListInfo;
            if (listInfo == null || listInfo.InfoList.Count <= 1)
            {
                Play();
                buttonClose.gameObject.SetActive(false);
                return;
            }
            ShowAnimMenu();
            buttonClose.gameObject.SetActive(true);
        }

        void ShowAnimMenu()
        {
            TreeMenuDataList menuDataList = ModelMenuMsgControl.Instance.GetListByAnimation(animVM.AnimListInfo);
            // Selecting a menu cell passes its tree data Id to OnSetAnimClipName, if that is
            // attached.
            ModelMenuMsgControl.Instance.SendMsgBy(menuDataList, (o) => {
                if (animVM.OnSetAnimClipName != null)
                {
                    TreeMenuCell treeMenuCell = o as TreeMenuCell;
                    animVM.OnSetAnimClipName(treeMenuCell.treeMenuData.Id);
                }
            });
        }
        /// <summary>
        /// Keeps the companion UI in step with the first list entry. For example, if animUIName is
        /// "A" and the first Content is "B", it sends 3003 for A and then 3002 for B; if the first
        /// Content is also "A", it only sends 3002 again. A null or empty list sends 3003 for the
        /// current name and clears it.
        /// </summary>
        void SetUIByModel()
        {
            AnimationListInfo listInfo = animVM.AnimListInfo;
            if (listInfo == null)
            {               
                if(!string.IsNullOrEmpty(animUIName))
                {
                    Debug.Log("HideUI:"+animUIName);
                    ManagerCenter.Dispatch(3003, "UIName", animUIName);
                    animUIName = null;
                }
                return;
            }

            Debug.Log("listInfoList.Count:"+ listInfo.InfoList.Count);

            Debug.Log(animUIName);
            if (listInfo != null)
            {
                if (listInfo.InfoList.Count > 0)
                {
                    var info = listInfo.InfoList[0];
                    if (animUIName != info.Content)
                    {
                        if (!string.IsNullOrEmpty(animUIName))
                        {
                            ManagerCenter.Dispatch(3003, "UIName", animUIName);
                        }
                        animUIName = info.Content;
                    }
                    // An empty Content leaves nothing to request.
                    if (string.IsNullOrEmpty(animUIName))
                    {
                        return;
                    }
                    ManagerCenter.Dispatch(3002, "path", animUIName);
                    return;
                }
            }
            if (!string.IsNullOrEmpty(animUIName))
            {
                ManagerCenter.Dispatch(3003, "UIName", animUIName);
                animUIName = null;
            }
        }
        /// <summary>
        /// No-op if already playing; the buttons flip before the Play handler runs.
        /// </summary>
        void Play()
        {
            if (animVM.IsAnimationPlay.Value)
                return;
            PlayAnimation(false, true);          
            if (animVM.Play != null)
            {
                animVM.Play();
            }
        }
    }
}
