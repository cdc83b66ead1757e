/*
 * Runs the 2D UI. It finds or loads a canvas and builds normal, fixed and popup root layers under
 * it. It turns view names into UIViewBase objects whose prefabs load on first show and stay cached
 * in dicAllUIViews by name. Showing goes ShowUIView, then CreateUIView, then one of three Show
 * routines picked by mUIViewMode: Normal and NoNeedBack views are tracked in dicShowViews, while
 * NeedBack views sit on a back stack where hiding the top reshows the one beneath. Initialize must
 * run before any show, hide or freeze call, since it creates the collections they use.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SELBETO;
using SELBETO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SELBETO
{
    public class UIManager : MonoSingleton<UIManager>
        , UIManagerBase
        , IUIManager
        , IShowUI
        , IHideUI
        , IUpdateUI
        , IFreezeUI
        , IReshowUI
    {
        /// <summary>
        /// Loader taken in OnCreate; it is used for the canvas fallback and for every view prefab.
        /// </summary>
        private IResLoad resLoad;
        /// <summary>
        /// Base folder put before the canvas prefab name and before each view's prefab path.
        /// </summary>
        private string mUIPath = "";
        private Transform canvasTransform;
        private GameObject normalRootTransform;//普通UI根节点，位置在固定及弹窗之下
        private GameObject fixedRootTransform;//固定UI根节点
        private GameObject popupRootTransform;//弹出框根节点，位置永远保持canvas子节点最上层
        // 当前所有view
        private Dictionary<string, UIViewBase> dicAllUIViews;
        // 当前所有显示的view
        private Dictionary<string, UIViewBase> dicShowViews;
        // 后退view的栈，功能栈，empty时不能后退
        private Stack<UIViewBase> StackShowViews;

        /// <summary>
        /// Views of UIPopType.Normal currently shown, in show order; HideUIView walks this list to
        /// decide where the dim mask goes or whether it is removed.
        /// </summary>
        List<UIViewBase> listPopupView = new List<UIViewBase>();

        /// <summary>
        /// Views frozen through FreezeUIView. The ReShow calls act only on views in this list, and
        /// showing or hiding a view drops it from the list.
        /// </summary>
        private List<UIViewBase> freezUIViews;

        /// <summary>
        /// Per-frame multicast delegate: each shown view adds its Update here and removes it when
        /// hidden, and Update invokes it.
        /// </summary>
        public Updatedelegate UIUpdate;
        private GameObject mCanvasObject;
        /// <summary>
        /// Set to the last view returned by CreateUIView; HideUICurrentView hides it by its runtime
        /// type name.
        /// </summary>
        public UIViewBase CurrentView;

        /// <summary>
        /// Half-transparent black given to the dim mask that SetColliderBg creates.
        /// </summary>
        private Color colliderBgColor = new Color(0, 0, 0, 0.5f);

        public GameObject CanvasObject
        {
            get { return mCanvasObject; }
        }

        public string UIPath
        {
            get { return mUIPath; }
            set { mUIPath = value; }
        }

        void Update()
        {
            if (UIUpdate != null)
            {
                UIUpdate();
            }
        }

        public override void OnCreate()
        {
            // Initialize needs this loader when no tagged canvas exists, and CreateUIView needs it
            // for every prefab.
            resLoad = SimpleContext.Get<IResLoad>();
        }

        public void Initialize(string _uiPath)
        {
            mUIPath = _uiPath;
            // Collections are created only on the first call and then cleared, so repeated calls
            // reuse the same instances.
            if (freezUIViews == null)
            {
                freezUIViews = new List<UIViewBase>();
            }
            if (dicAllUIViews == null)
            {
                dicAllUIViews = new Dictionary<string, UIViewBase>();
            }
            if (dicShowViews == null)
            {
                dicShowViews = new Dictionary<string, UIViewBase>();
            }
            if (StackShowViews == null)
            {
                StackShowViews = new Stack<UIViewBase>();
            }
            if (dicAllUIViews != null)
                dicAllUIViews.Clear();
            if (dicAllUIViews != null)
                dicAllUIViews.Clear();
            if (StackShowViews != null)
                StackShowViews.Clear();
            if (freezUIViews != null)
                freezUIViews.Clear();


            // An empty path is only logged; the method still goes on to look for a tagged canvas.
            if (string.IsNullOrEmpty(mUIPath))
                Debug.LogError("Please check UIRoot in Init!");

            // 首先在全局查找CanvasRoot，无法找到则根据提供的UI路径加载
            mCanvasObject = GameObject.FindGameObjectWithTag("CanvasRoot");
            // If there is no CanvasRoot-tagged object and no loadable mUIPath + "Canvas" prefab,
            // the method logs and stops, leaving canvasTransform and the three root layers unset.
            if (mCanvasObject == null)
            {
                mCanvasObject = resLoad.LoadGameObject(mUIPath + "Canvas");
                if (mCanvasObject == null)
                {
                    Debug.LogError("it is, ren can not get Canvas from this game");
                    return;
                }
            }

            // Canvas不会被销毁
            canvasTransform = mCanvasObject.transform;
            mCanvasObject.transform.SetParent(transform);

            // Three empty layer roots are added to the canvas; GetUIViewRoot picks among them by
            // the view's UIPopType.
            normalRootTransform = new GameObject
            {
                name = "NormalRoot"
            };
            UIUtil.AddChildForCanvas(mCanvasObject, normalRootTransform);

            fixedRootTransform = new GameObject
            {
                name = "FixedRoot"
            };
            UIUtil.AddChildForCanvas(mCanvasObject, fixedRootTransform);

            popupRootTransform = new GameObject
            {
                name = "PopupRoot"
            };
            UIUtil.AddChildForCanvas(mCanvasObject, popupRootTransform);

            // Sibling order 1, 2, 3 draws normal views first, fixed views above them and popups on
            // top, since later siblings render over earlier ones in a Unity canvas.
            normalRootTransform.transform.SetSiblingIndex(1);
            fixedRootTransform.transform.SetSiblingIndex(2);
            popupRootTransform.transform.SetSiblingIndex(3);

            DontDestroyOnLoad(canvasTransform.gameObject);
        }

        public void SetResolution(int _w, int _h)
        {
            SetResolution(new Vector2(_w, _h));
        }

        public void SetResolution(Vector2 _solu)
        {
            // Needs Initialize to have set the canvas, and the canvas must carry a CanvasScaler,
            // whose referenceResolution is replaced.
            if (mCanvasObject == null)
            {
                Debug.LogError("UIMgr.Inst.SetResolution must called after this class Init");
                return;
            }

            mCanvasObject.GetComponent<CanvasScaler>().referenceResolution = _solu;
        }

        /// <summary>
        /// String entry point. A view cached under this exact name is reused. Otherwise ReflectUtil
        /// finds the type tagged with CustomClassAttribute for the name and an instance is built
        /// with its parameterless constructor. A found type that is not a UIViewBase casts to null,
        /// and the private ShowUIView then logs and stops.
        /// </summary>
        public void ShowUIView(string _viewName, object _uiData, object _posData, Action _onCompleted)
        {
            // 已经存在字典中，直接显示
            if (dicAllUIViews.ContainsKey(_viewName))
            {
                ShowUIView(_viewName, dicAllUIViews[_viewName], _uiData, _onCompleted);
            }
            else
            {
                // 使用反射自动创建UIView，如果ui未写CustomClass， 则ReflectUtil.GetCustomClass会报错
                Type uiBaseType = ReflectUtil.GetCustomClass<CustomClassAttribute>(_viewName);
                if (uiBaseType == null)
                {
                    Debug.LogErrorFormat("Please Check {0}.cs is exit, and have CustomClass attribute is {1} Name!", _viewName, _viewName);
                    return;
                }

                UIViewBase _uiBase = Activator.CreateInstance(uiBaseType) as UIViewBase;
                ShowUIView(_viewName, _uiBase, _uiData, _onCompleted);
            }
        }

        /// <summary>
        /// The key is typeof(T).ToString(), the namespace-qualified type name, so string calls must
        /// pass that same full name to reach a view first shown this way.
        /// </summary>
        public void ShowUIView<T>(object _uiData, Action _onCompleted = null) where T : UIViewBase, new()
        {
            Type viewType = typeof(T);
            string viewName = viewType.ToString();
            if (dicAllUIViews.ContainsKey(viewName))
            {
                ShowUIView(viewName, dicAllUIViews[viewName], _uiData, _onCompleted);
            }
            else
            {
                T _uiBase = Activator.CreateInstance<T>();
                ShowUIView(viewName, _uiBase, _uiData, _onCompleted);
            }
        }

        /// <summary>
        /// Same as the overload above but without data, so the view's UpdateView receives null.
        /// </summary>
        public void ShowUIView<T>(Action _onCompleted = null) where T : UIViewBase, new()
        {
            Type viewType = typeof(T);
            string viewName = viewType.ToString();
            if (dicAllUIViews.ContainsKey(viewName))
            {
                ShowUIView(viewName, dicAllUIViews[viewName], null, _onCompleted);
            }
            else
            {
                T _uiBase = Activator.CreateInstance<T>();
                ShowUIView(viewName, _uiBase, null, _onCompleted);
            }
        }

        /// <summary>
        /// Shared show path: it reorders the views already shown, gets or loads this view, raises
        /// it, passes in the data, then branches on mUIViewMode. For example, with two views in
        /// dicShowViews the new view gets sibling index 1 + 2 + 1 = 4 under its root.
        /// </summary>
        void ShowUIView(string _viewName, UIViewBase _uiBase, object _uiData, Action _onCompleted)
        {
            if (string.IsNullOrEmpty(_viewName) || _uiBase == null)
            {
                Debug.LogError("ShowOneView(...) Params have null !");
                return;
            }

            // This runs before CreateUIView so that a view already in dicShowViews is moved above
            // the others, even though CreateUIView will then only refresh that view and return
            // null.
            SortDicShowView(_viewName);

            // 创建对应的view
            UIViewBase view = CreateUIView(_viewName, _uiBase, _uiData);

            // Null means the view was already shown and has just been refreshed, or its prefab
            // failed to load; in both cases no mode routine runs and CurrentView is unchanged.
            if (view == null)
            {
                return;
            }

            //当前操作界面
            CurrentView = view;

            // 根据dicShowViews.Count设置层级 当前显示在第一个
            view.UIObject.transform.SetSiblingIndex(1 + dicShowViews.Count + 1);

            // The data reaches the view before the mode routine calls ShowView.
            view.UpdateView(_uiData);
            switch (view.UIDisType.mUIViewMode)
            {
                case UIViewMode.Normal:
                    ShowNormalUIView(_viewName, _onCompleted);
                    break;
                case UIViewMode.NeedBack:
                    ShowNeedBackUIView(_viewName, _onCompleted);
                    break;
                case UIViewMode.NoNeedBack:
                    ShowNoNeedBackUIView(_viewName, _onCompleted);
                    break;
            }

            // Showing a view only removes it from the frozen list; ReShowView is not called here.
            if (freezUIViews.Contains(view))
            {
                freezUIViews.Remove(view);
            }
        }

        public void UpdateView<T>(object _uiData = null) where T : UIViewBase, new()
        {
            Type viewType = typeof(T);
            string viewName = viewType.ToString();
            UpdateView(viewName, _uiData);
        }

        public void UpdateView(string _viewName, object _uiData = null)
        {
            // Only views already created are updated; unknown names are ignored without a log.
            if (dicAllUIViews.ContainsKey(_viewName))
            {
                dicAllUIViews[_viewName].UpdateView(_uiData);
            }
        }

        public void HideUICurrentView()
        {
            // Uses the runtime type's full name, so it matches views keyed by the generic
            // overloads. A view stored under a different string key is not found, and nothing is
            // hidden.
            if (CurrentView == null)
                return;
            Type viewType = CurrentView.GetType();
            string viewName = viewType.ToString();
            HideUIView(viewName);
        }

        public void HideUIView<T>(Action _onCompleted = null) where T : UIViewBase, new()
        {
            Type viewType = typeof(T);
            string viewName = viewType.ToString();
            HideUIView(viewName, _onCompleted);
        }

        public void HideUIView(string _viewName, Action _onCompleted = null)
        {
            // Hides by mode, then, for UIPopType.Normal views, updates the popup list and the dim
            // mask, and finally drops the view from the frozen list. Unknown names return at once.
            UIViewBase view = null;

            dicAllUIViews.TryGetValue(_viewName, out view);
            if (view == null)
                return;

            // 根据ui类型，决定如何关闭
            switch (view.UIDisType.mUIViewMode)
            {
                case UIViewMode.Normal:
                    // 一层层关闭，不需要刷新
                    HideNormalUIView(_viewName, _onCompleted);
                    break;
                case UIViewMode.NeedBack:
                    // The NeedBack branch pops whatever is on top of the stack, whatever name was
                    // passed in.
                    HideNeedBackUIView(_onCompleted);
                    break;
                case UIViewMode.NoNeedBack:
                    HideNoNeedBackUIView(_viewName, _onCompleted);
                    break;
            }

            // This bookkeeping runs at once, whereas the mode routines remove the view from
            // dicShowViews only when HideView invokes their callback.
            if (view.UIDisType.mUIViewType == UIPopType.Normal)
            {
                if (listPopupView.Contains(view))
                {
                    bool remove = listPopupView.Remove(view);

                }

                // If no pierce-disabled popup remains, the mask is removed. Otherwise the mask
                // gets a sibling index one less than that of the first such popup in
                // listPopupView; for example, a popup at index 5 puts the mask at 4.
                if (view.UIDisType.mUIPierceType == UIPierceType.Disable)
                {
                    if (listPopupView.Count <= 0)
                    {
                        CancelColliderBg();

                    }
                    else
                    {
                        bool isFind = false;
                        foreach (UIViewBase v in listPopupView)
                        {
                            if (v.UIDisType.mUIPierceType == UIPierceType.Disable)
                            {
                                m_background.transform.SetSiblingIndex(v.UIObject.transform.GetSiblingIndex() - 1);
                                isFind = true;
                                break;
                            }
                        }

                        if (!isFind)
                        {
                            CancelColliderBg();
                        }
                    }

                }

                // Moves the hidden view to the first child slot of its parent, behind its
                // siblings.
                view.UIObject.transform.SetAsFirstSibling();
            }

            if (freezUIViews.Contains(view))
            {
                bool remove = freezUIViews.Remove(view);
            }
        }

        public void FreezeUIView<T>() where T : UIViewBase
        {
            Type viewType = typeof(T);
            if (viewType == null)
            {
                Debug.Log("This FreezUI Type is null");
                return;
            }

            string viewName = viewType.ToString();
            FreezeUIView(viewName);
        }

        public void FreezeUIView(string _viewName)
        {
            UIViewBase view = null;

            // Only views in dicShowViews can be frozen this way, so NeedBack views, which live
            // only on the stack, are reported as not found.
            if (!dicShowViews.ContainsKey(_viewName))
            {
                Debug.LogWarning("FreezeUIView error! not fount:" + _viewName);
                return;
            }

            view = dicShowViews[_viewName];

            FreezeUIView(view);
        }

        public void FreezeUIView(UIViewBase _uiBase)
        {
            if (_uiBase == null)
                return;

            // A view that is already frozen is left alone, so FreezeView runs at most once until
            // the view is reshown, shown or hidden.
            if (!freezUIViews.Contains(_uiBase))
            {
                _uiBase.FreezeView();
                freezUIViews.Add(_uiBase);
            }
        }

        public void FreezeCurrentShowUIViews()
        {
            // Walks every created view, not just dicShowViews, and freezes each one whose UIObject
            // is active; this also reaches NeedBack views.
            foreach (var item in dicAllUIViews)
            {
                if (item.Value.UIObject.activeSelf)
                {
                    FreezeUIView(item.Value);
                }
            }
        }

        public void ReshowUIView<T>() where T : UIViewBase
        {
            Type viewType = typeof(T);
            if (viewType == null)
            {
                Debug.Log("This FreezUI Type is null");
                return;
            }

            string viewName = viewType.ToString();
            ReshowUIView(viewName);
        }

        public void ReshowUIView(string _viewName)
        {
            UIViewBase view = null;

            // Like FreezeUIView(string), this only finds views in dicShowViews.
            if (!dicShowViews.ContainsKey(_viewName))
            {
                Debug.LogWarning("FreezeUIView error! not fount:" + _viewName);
                return;
            }

            view = dicShowViews[_viewName];

            ReShowUIView(view);
        }

        public void ReShowUIView(UIViewBase _uiBase)
        {
            if (_uiBase == null)
                return;

            // A view not in the frozen list is ignored, so reshowing a view that was never frozen
            // does nothing.
            if (!freezUIViews.Contains(_uiBase))
                return;

            _uiBase.ReShowView();

            freezUIViews.Remove(_uiBase);
        }

        public void ReShowFreezeUIViews()
        {
            // Reshows the views in freeze order, then empties the list in one step rather than
            // removing each item inside the loop.
            for (int i = 0; i < freezUIViews.Count; i++)
            {
                freezUIViews[i].ReShowView();
            }

            freezUIViews.Clear();
        }

        /// <summary>
        /// 当前触点是否在UI上
        /// </summary>
        /// <returns>true在UI上，否则返回false.</returns>
        public bool IsPointerOnGUI()
        {
            // Asks the current EventSystem whether the pointer is over a UI object.
            return EventSystem.current.IsPointerOverGameObject();
        }

        public void Clear()
        {
            // Removes the mask, disposes every created view and empties all bookkeeping, so the
            // next show of any view loads its prefab again. UIUpdate is cleared outright rather
            // than unsubscribed view by view.
            listPopupView.Clear();
            UIUpdate = null;
            CancelColliderBg();
            foreach (var item in dicAllUIViews)
            {
                item.Value.Dispose();
            }
            dicAllUIViews.Clear();
            dicShowViews.Clear();
            StackShowViews.Clear();
            freezUIViews.Clear();
            CurrentView = null;
        }
      

        #region private methods
        #region 创建界面相关

        // 创建ui，没有则创建
        UIViewBase CreateUIView(string _viewName, UIViewBase _uiBase, object _uiData)
        {
            // 存在则退出
            if (dicShowViews.ContainsKey(_viewName))
            {
                // An already shown view is refreshed with the new data, and null is returned so
                // the caller skips the show routines.
                dicShowViews[_viewName].UpdateView(_uiData);
                return null;
            }

            // A view that was created before but is now hidden reuses its object without loading
            // again.
            UIViewBase uiView = GetUIViewBase(_viewName);
            if (null != uiView) return uiView;

            // 使用完整的ui路径加载prefab
            string uiPath = mUIPath + "/" + _uiBase.UIPath + "/" + _uiBase.UIPrefabName;

            // Example: mUIPath "UI/", UIPath "Login" and prefab "LoginPanel" give
            // "UI//Login/LoginPanel", which becomes "UI/Login/LoginPanel"; any "Resources/"
            // segment is also cut down to "/".
            uiPath = uiPath.Replace(@"Resources/", "/").Replace("//", "/");

            GameObject goUI = null;
            goUI = resLoad.LoadGameObject(uiPath.Trim());
            if (goUI == null)
            {
                Debug.LogError("CreateOneView by path:" + uiPath);
                return null;
            }
            // Strips any "(Clone)" suffix from the object name.
            goUI.name = goUI.name.Replace("(Clone)", "");

            if (goUI != null)
            {
                // 放置UIObject到根节点
                GameObject goRoot = GetUIViewRoot(_uiBase);
                UIUtil.AnchorUIChild(goRoot, goUI);

                // 根据prefab创建曾成功，那么存入dicAllViews
                dicAllUIViews.Add(_viewName, _uiBase);

                // Binds the loaded object to the view and runs InitView, which happens only on
                // first creation.
                uiView = _uiBase;
                uiView.UIObject = goUI;
                uiView.InitView();
                return uiView;
            }
            else
            {
                Debug.LogError("CreateOneView failed 2, path:" + uiPath);
                return null;
            }
        }

        UIViewBase GetUIViewBase(string _viewName)
        {
            if (this.dicAllUIViews.ContainsKey(_viewName))
            {
                return this.dicAllUIViews[_viewName];
            }
            return null;
        }

        // 寻找prefab对应的父节点
        GameObject GetUIViewRoot(UIViewBase _ui)
        {
            // UIPopType.Normal goes to NormalRoot, Fixed goes to FixedRoot, and any other value
            // goes to PopupRoot.
            if (_ui.UIDisType.mUIViewType == UIPopType.Normal)
            {
                return normalRootTransform;
            }
            if (_ui.UIDisType.mUIViewType == UIPopType.Fixed)
            {
                return fixedRootTransform;
            }

            return popupRootTransform;
        }

        #endregion

        #region 显示隐藏界面相关

        #region 显示一层层

        /// <summary>
        /// 一层层显示界面
        /// </summary>
        /// <param name="_viewName">界面名</param>
        /// <param name="_onCompleted">完成回调</param>
        void ShowNormalUIView(string _viewName, Action _onCompleted = null)
        {
            // 遍历显示窗口dic，把PopHorizontalStackToThrough属性的界面Hide
            foreach (var _viewPair in this.dicShowViews)
            {
                // Only the first shown view marked PopHorizontalStackToThrough is hidden. The
                // break right after Remove also stops the foreach from carrying on over the
                // dictionary it just changed.
                if (_viewPair.Value.UIDisType.mUIHideType == UIHideType.PopHorizontalStackToThrough)
                {
                    _viewPair.Value.HideView(null);
                    this.UIUpdate -= _viewPair.Value.Update;

                    // 隐藏dic中界面
                    this.dicShowViews.Remove(_viewPair.Key);
                    break;
                }
            }

            // 对应界面已经显示，退出
            UIViewBase view;
            this.dicShowViews.TryGetValue(_viewName, out view);
            // An already shown view needs nothing more.
            if (view != null)
                return;

            // 不管通过任何方式，退出前都已经创建过view了
            UIViewBase uiview = null;
            dicAllUIViews.TryGetValue(_viewName, out uiview);

            if (uiview != null)
            {
                // 显示窗口（如果不是弹出框类型需要关闭碰撞背景）
                if (uiview.UIDisType.mUIViewType == UIPopType.Normal)
                {
                    // Pierce-disabled popups turn on the dim mask; the view is then moved to the
                    // last slot under its root and recorded once in listPopupView.
                    if (uiview.UIDisType.mUIPierceType == UIPierceType.Disable)
                    {
                        SetColliderBg();
                    }
                    uiview.UIObject.transform.SetAsLastSibling();

                    if (!this.listPopupView.Contains(uiview))
                    {
                        this.listPopupView.Add(uiview);
                    }
                }
                uiview.ShowView(_onCompleted);

                // Subscribes the view's per-frame update and records it as shown. Add would throw
                // on a duplicate key, which the TryGetValue check above rules out.
                this.UIUpdate += uiview.Update;

                this.dicShowViews.Add(_viewName, uiview);
            }
        }

        //显示横向栈无过渡界面
        void ShowNoNeedBackUIView(string _viewName, Action _onCompleted = null)
        {
            UIViewBase view;

            // 对应界面已经显示，退出
            dicShowViews.TryGetValue(_viewName, out view);
            // A view that is already shown stays as it is, and nothing else is hidden.
            if (view != null)
                return;

            // 无论当前显示几层窗口，全部销毁
            foreach (var viewPair in this.dicShowViews.Values)
            {
                // Every shown view and the top of the NeedBack stack are hidden and unsubscribed;
                // lower stack entries were already hidden when they were covered.
                viewPair.HideView(null);
                this.UIUpdate -= viewPair.Update;
            }
            if (StackShowViews.Count > 0)
            {
                UIViewBase topView = StackShowViews.Peek();
                topView.HideView(null);
                this.UIUpdate -= topView.Update;
            }

            // All tracking is reset and the mask removed before the new view is added, so it
            // becomes the only shown view.
            StackShowViews.Clear();
            dicShowViews.Clear();
            listPopupView.Clear();
            CancelColliderBg();

            // 全部hide过了，开始添加
            // 不管通过任何方式，退出前都已经创建过view了
            dicAllUIViews.TryGetValue(_viewName, out view);

            if (view != null)
            {
                // 显示窗口（如果不是弹出框类型需要关闭碰撞背景）
                if (view.UIDisType.mUIViewType == UIPopType.Normal)
                {
                    if (view.UIDisType.mUIPierceType == UIPierceType.Disable)
                    {
                        SetColliderBg();
                    }
                    view.UIObject.transform.SetAsLastSibling();

                    if (!this.listPopupView.Contains(view))
                    {
                        this.listPopupView.Add(view);
                    }
                }
                view.ShowView(_onCompleted);

                this.UIUpdate += view.Update;

                this.dicShowViews.Add(_viewName, view);
            }
        }

        //显示纵向栈有过渡界面
        void ShowNeedBackUIView(string _viewName, Action _onCompleted = null)
        {
            UIViewBase view;
            // 不管通过任何方式，退出前都已经创建过view了
            dicAllUIViews.TryGetValue(_viewName, out view);
            if (view == null)
            {
                Debug.LogError("ShowUIView failed, don't find view: ");
                return;
            }

            // 如果stack中已经存在对应界面，退出
            if (StackShowViews.Contains(view))
            {
                // A view already anywhere in the stack is not pushed again, even if it is not on
                // top.
                return;
            }

            // 现存在view，需要关闭当前显示的
            if (StackShowViews.Count > 0)
            {
                // Only the current top is hidden; it stays on the stack and is shown again when
                // the view above it is popped.
                UIViewBase huideView = StackShowViews.Peek();
                this.UIUpdate -= huideView.Update;

                // 窗口一个个显示和隐藏
                huideView.HideView(null);
            }

            // 显示当前界面
            // 显示窗口（如果不是弹出框类型需要关闭碰撞背景）
            if (view != null)
            {
                if (view.UIDisType.mUIViewType == UIPopType.Normal)
                {
                    if (view.UIDisType.mUIPierceType == UIPierceType.Disable)
                    {
                        SetColliderBg();
                    }
                    view.UIObject.transform.SetAsLastSibling();

                    if (!this.listPopupView.Contains(view))
                    {
                        this.listPopupView.Add(view);
                    }
                }
                view.ShowView(_onCompleted);

                this.UIUpdate += view.Update;

                // NeedBack views are kept only on the stack, never in dicShowViews.
                this.StackShowViews.Push(view);
            }

        }
        #endregion

        #region 隐藏

        /// <summary>
        /// Hides the N ormal U I view.
        /// </summary>
        /// <param name="viewName">View name.</param>
        /// <param name="onCompleted">On completed.</param>
        void HideNormalUIView(string viewName, Action onCompleted)
        {
            UIViewBase view = null;
            dicShowViews.TryGetValue(viewName, out view);
            if (view == null)
            {
                return;
            }
            // Removal from dicShowViews is chained onto the caller's callback, so it happens only
            // when HideView invokes it; the update subscription is dropped right away.
            onCompleted += () =>
            {
                dicShowViews.Remove(viewName);
            };
            view.HideView(onCompleted);
            UIUpdate -= view.Update;
        }

        void HideNeedBackUIView(Action onCompleted)
        {
            if (StackShowViews.Count <= 0)
                return;

            // Pops the top entry; once its hide finishes, the new top is shown and resubscribed,
            // undoing the hide it got when it was covered.
            UIViewBase view = StackShowViews.Pop();
            onCompleted += () =>
            {
                //　如果stack中有界面，显示栈顶界面
                if (StackShowViews.Count > 0)
                {
                    UIViewBase showView = StackShowViews.Peek();
                    showView.ShowView(null);
                    UIUpdate += showView.Update;
                }
            };
            view.HideView(onCompleted);
            UIUpdate -= view.Update;

        }
        void HideNoNeedBackUIView(string viewName, Action onCompleted)
        {
            UIViewBase view = null;
            this.dicShowViews.TryGetValue(viewName, out view);

            if (view == null)
            {
                return;
            }

            // As in HideNormalUIView, the dictionary entry is removed inside the hide callback.
            onCompleted += () =>
            {
                dicShowViews.Remove(viewName);
            };

            view.HideView(onCompleted);
            this.UIUpdate -= view.Update;

        }

        #endregion

        #endregion

        //每次调用key，value重新排序，防止后调用的看不见
        void SortDicShowView(string _viewName)
        {
            // Acts only when the view is already shown: the other views keep dictionary order at
            // sibling indices 3, 4 and so on, and this view goes after them. For example, with A,
            // B and C shown and B requested, A goes to 3, C to 4, and B to 1 + 3 + 1 = 5.
            if (!dicAllUIViews.ContainsKey(_viewName))
            {
                return;
            }
            UIViewBase showview;
            dicShowViews.TryGetValue(_viewName, out showview);
            if (showview == null)
            {
                return;
            }
            int index = 1;
            foreach (var item in dicShowViews)
            {
                if (item.Value != showview)
                {
                    item.Value.UIObject.transform.SetSiblingIndex(1 + index + 1);
                    index += 1;
                }
            }
            showview.UIObject.transform.SetSiblingIndex(1 + dicShowViews.Count + 1);
        }

        // 弹出框的背景罩
        GameObject m_background;

        /// <summary>
        /// The mask object, or null while no mask exists.
        /// </summary>
        public GameObject PopBackground
        {
            get { return m_background; }
        }

        void SetColliderBg()
        {
            // An existing mask is reactivated and raised only if it was inactive; an active mask
            // stays where it is.
            if (m_background != null)
            {
                if (!m_background.activeSelf)
                {
                    m_background.SetActive(true);
                    m_background.transform.SetAsLastSibling();
                }
                return;
            }

            m_background = new GameObject("bg_mask");
            Image image = m_background.AddComponent<Image>();
            image.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            image.color = colliderBgColor;
            m_background.transform.localScale = new Vector3(1, 1, 1);
            RectTransform rect = m_background.GetComponent<RectTransform>();
            if (rect == null)
            {
                rect = m_background.AddComponent<RectTransform>();
            }
            // Sets a 1280x720 rect from the top-left corner; the anchors and zero sizeDelta below
            // then stretch it to fill its parent.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 1280);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 720);

            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;

            m_background.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);

            // Places the mask under PopupRoot as its last child.
            UIUtil.AnchorUIChild(popupRootTransform, m_background);
            m_background.transform.SetAsLastSibling();
        }

        void CancelColliderBg()
        {
            if (m_background == null)
            {
                return;
            }

            // Only an active mask is destroyed and the field reset; an inactive mask is kept.
            if (m_background.activeSelf)
            {
                m_background.transform.SetAsFirstSibling();
                m_background.SetActive(false);
                GameObject.Destroy(m_background);
                m_background = null;
            }
        }
        #endregion


        #region 定义接口

        //显示
        public void ShowUI(string _viewName, object _uiData, object _posData, Action _onCompleted)
        {
            // These interface members, which UIMgr calls, forward to the string-keyed methods
            // above.
            ShowUIView(_viewName, _uiData, _posData, _onCompleted);
        }

        //隐藏
        public void HideUI(string _viewName, Action _onCompleted = null)
        {
            HideUIView(_viewName, _onCompleted);
        }

        //刷新
        public void UpdateUI(string _viewName, object _uiData = null)
        {
            UpdateView(_viewName, _uiData);
        }
        #endregion
    }
}
