/*
 * Manages VR UI views by name. It creates each view once through reflection and a prefab load,
 * places it, passes it data, and shows or hides it according to its view mode. Normal views are
 * tracked in a name-keyed table of shown views. NeedBack views form a stack in which only the top
 * view is visible: showing one first hides the current top, and hiding pops back to the view
 * beneath. Each visible view's Update is chained onto UIUpdate, which the MonoBehaviour Update
 * calls every frame.
 */
using SELBETO.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// VR UI管理 
    /// </summary>
    public class VRUIManager : MonoSingleton<VRUIManager>, UIManagerBase
    {
        /// <summary>
        /// UI路径
        /// </summary>
        private string mUIPath;
        /// <summary>
        /// Prefix that CreateUIView puts in front of each view's own UIPath and name when it builds
        /// the resource path.
        /// </summary>
        public string UIPath { get => mUIPath; set => mUIPath = value; }
        /// <summary>
        /// 所有添加的View
        /// </summary>
        Dictionary<string, UIViewBase> dicAllUIViews = new Dictionary<string, UIViewBase>();
        /// <summary>
        /// 显示的IView
        /// </summary>
        Dictionary<string, UIViewBase> dicShowViews = new Dictionary<string, UIViewBase>();
        /// <summary>
        /// 已经显示过的View [从下往上] 放上去，从上往下取出
        /// </summary>
        Stack<UIViewBase> StackShowViews = new Stack<UIViewBase>();
        /// <summary>
        /// 更新View
        /// </summary>
        public Updatedelegate UIUpdate;

        public VRUIManager()
        {

        }
        /// <summary>
        /// 初始化UI相关
        /// </summary>
        /// <param name="_uiPath">UI路径</param>
        public void Initialize(string _uiPath)
        {
            mUIPath = _uiPath;
        }
        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Every created view is disposed, shown or not, and UIUpdate is dropped so that no
            // per-frame calls remain.
            foreach (var _baseUI in dicAllUIViews.Values)
            {
                _baseUI.Dispose();
            }
            dicAllUIViews.Clear();
            dicShowViews.Clear();
            StackShowViews.Clear();
            UIUpdate = null;
        }
        /// <summary>
        /// 显示UI
        /// </summary>
        public void ShowUI(string _viewName, object _uiData, object _posData, Action _onCompleted)
        {
            ShowUIView(_viewName, _uiData, _posData, _onCompleted);
        }
        /// <summary>
        /// 隐藏UI
        /// </summary>
        public void HideUI(string _viewName, Action _onCompleted = null)
        {
            HideUIView(_viewName, _onCompleted);
        }
        /// <summary>
        /// 更新UI
        /// </summary>
        public void UpdateUI(string _viewName, object _uiData = null)
        {
            UpdateView(_viewName, _uiData);
        }

        /// <summary>
        /// UI显示
        /// </summary>
        /// <param name="_uiViewName">枚举view名称</param>
        /// <param name="_data">数据</param>
        /// <param name="_posData">数据</param>
        public void ShowUIView(string _uiViewName, object _data, object _posData, Action _action = null)
        {
            if (string.IsNullOrEmpty(_uiViewName))
            {
                Debug.LogError("VR界面名称为空！");
                return;
            }

            UIViewBase _baseUI = CreateUIView(_uiViewName);

            if (_baseUI == null)
            {
                Debug.LogError("界面为空,没有找到：");
                return;
            }

            // The types are compared exactly. A GameObject or Transform gives both position and
            // rotation, and a Vector3 sets position only. Any other type, a RectTransform
            // included, leaves the view where it is.
            if (_posData != null)
            {
                if (_posData.GetType() == typeof(GameObject))
                {
                    var obj = _posData as GameObject;
                    _baseUI.UIObject.transform.position = obj.transform.position;
                    _baseUI.UIObject.transform.rotation = obj.transform.rotation;
                }
                else if (_posData.GetType() == typeof(Transform))
                {
                    var _t = _posData as Transform;
                    _baseUI.UIObject.transform.position = _t.position;
                    _baseUI.UIObject.transform.rotation = _t.rotation;
                }
                else if (_posData.GetType() == typeof(Vector3))
                {
                    Vector3 _t = (Vector3)_posData;
                    _baseUI.UIObject.transform.position = _t;
                }
            }
            // Data is applied before the mode check, so it reaches the view even when it is
            // already shown; a mode other than Normal or NeedBack gets data but is never shown.
            _baseUI.UpdateView(_data);

            switch (_baseUI.UIDisType.mUIViewMode)
            {
                case UIViewMode.Normal:
                    ShowNormalUIView(_uiViewName, _action);
                    break;
                case UIViewMode.NeedBack:
                    ShowNeedBackView(_uiViewName, _action);
                    break;
            }
        }

        public void UpdateView<T>(object _uiData = null) where T : UIViewBase, new()
        {
            // The generic overloads use the class's simple name, so a view must be registered
            // under exactly that name.
            string _uiViewName = typeof(T).Name;
            UpdateView(_uiViewName, _uiData);
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="_viewName"></param>
        /// <param name="_uiData"></param>
        public void UpdateView(string _viewName, object _uiData = null)
        {
            // An unknown name is silently ignored.
            if (dicAllUIViews.ContainsKey(_viewName))
            {
                dicAllUIViews[_viewName].UpdateView(_uiData);
            }
        }

        public void HideUIView<T>(Action _action = null) where T : UIViewBase, new()
        {
            string _uiViewName = typeof(T).Name;
            HideUIView(_uiViewName, _action);
        }

        /// <summary>
        /// 隐藏 界面View
        /// </summary>
        public void HideUIView(string _uiViewName, Action _action = null)
        {
            // The lookup is in all created views, not only shown ones; the view's mode then picks
            // the hide path.
            var _viewExit = dicAllUIViews.TryGetValue(_uiViewName, out UIViewBase _baseUI);
            if (_baseUI == null)
            {
                Debug.LogWarning("隐藏的UI界面不存在！");
                return;
            }

            switch (_baseUI.UIDisType.mUIViewMode)
            {
                case UIViewMode.Normal:
                    HideNormalUIView(_uiViewName, _action);
                    break;
                case UIViewMode.NeedBack:
                    HideNeedBackUIView(_uiViewName, _action);
                    break;
            }
        }

        private UIViewBase CreateUIView(string _viewName)
        {
            // Views are cached per name, so a second show reuses the same instance without
            // reloading or calling InitView again.
            if (dicAllUIViews.ContainsKey(_viewName))
            {
                return dicAllUIViews[_viewName];
            }
            GameObject obj = null;

            //查找自定义UI
            var _uiHandlerType = ReflectUtil.GetCustomClass<CustomUIClassAttribute>(_viewName);
            if (_uiHandlerType == null)
            {
                //如果为空，找不到该类型
                Debug.LogErrorFormat("没有自定义该UI类型：{0} {1}", "<color=red>", _viewName);
                return null;
            }

            var _baseUI = Activator.CreateInstance(_uiHandlerType) as UIViewBase;
            if (obj == null)
            {
                // The path is built and then trimmed. For example, mUIPath "Assets/Resources/UI",
                // UIPath "Main" and name "Login" give "Assets/Resources/UI/Main/Login", which
                // becomes "UI/Main/Login", a form that Resources-style loading accepts.
                var uipath = mUIPath + "/" + _baseUI.UIPath + "/" + _viewName;
                uipath = uipath.Replace("Assets/Resources/", "").Replace(".prefab", "").Trim();

                obj = SimpleContext.Get<IResLoad>().LoadGameObject(uipath);
                if (obj == null)
                {
                    Debug.LogError("<color=red>[Error]: </color>" + _viewName + " " + "没有找到！" + uipath);
                    return null;
                }
                // Any "(Clone)" text is removed from the name, and the object is parented under
                // the manager.
                obj.name = obj.name.Replace("(Clone)", "");
                obj.transform.SetParent(VRUIManager.Instance.transform);
            }
            _baseUI.UIObject = obj;
            dicAllUIViews.Add(_viewName, _baseUI);
            _baseUI.InitView();
            return _baseUI;
        }
        private void ShowNormalUIView(string _uiViewName, Action _action)
        {
            // An already shown view returns early, and the caller's _action is not invoked in that
            // case.
            var _viewShow = dicShowViews.TryGetValue(_uiViewName, out UIViewBase _baseShow);
            if (_baseShow != null)
            {
                return;
            }
            dicAllUIViews.TryGetValue(_uiViewName, out _baseShow);
            if (_baseShow != null)
            {
                _baseShow.ShowView(_action);
                UIUpdate += _baseShow.Update;
                dicShowViews.Add(_uiViewName, _baseShow);
            }
        }
        private void ShowNeedBackView(string _uiViewName, Action _action)
        {
            var _viewExit = dicAllUIViews.TryGetValue(_uiViewName, out UIViewBase _baseUI);
            if (_baseUI == null)
            {
                Debug.LogWarning("VR界面不存在！");
                return;
            }

            //是否存在同类型
            if (StackShowViews.Contains(_baseUI))
            {
                Debug.LogWarning("已经显示该UI界面！");
                return;
            }

            // The caller's action runs first, then this step shows and pushes the new view.
            // Because this runs as the old top's HideView callback, the push happens only after
            // that hide completes.
            _action += () =>
            {
                if (_baseUI != null)
                {
                    //VR界面！
                    _baseUI.ShowView();
                    UIUpdate += _baseUI.Update;
                    StackShowViews.Push(_baseUI);
                }
                else
                {
                    Debug.LogWarning("当前UI界面不存在!");
                }
            };

            //从下往上放
            if (StackShowViews.Count > 0)
            {
                var _curShowUI = StackShowViews.Peek();
                UIUpdate -= _curShowUI.Update;
                _curShowUI.HideView(_action);
            }
            else
            {
                _action?.Invoke();
            }
        }
        private void HideNormalUIView(string _uiViewName, Action _action)
        {
            var _viewExit = dicShowViews.TryGetValue(_uiViewName, out UIViewBase _baseUI);
            if (_baseUI == null)
            {
                Debug.LogWarning("隐藏界面不存在！");
                return;
            }
            // The update hook is removed at once, but the entry leaves dicShowViews only when the
            // hide completes. A show for the same name before then returns early.
            UIUpdate -= _baseUI.Update;
            _action += () =>
            {
                Debug.Log("移除界面：" + _uiViewName);
                var _removeUIView = dicShowViews.Remove(_uiViewName);
            };
            _baseUI.HideView(_action);
        }
        private void HideNeedBackUIView(string _uiViewName, Action _action)
        {
            // The name argument is not used: the top of the stack is always hidden, and the bottom
            // view is never hidden. For example, a stack of [A, B] pops B and shows A again, while
            // [A] only logs a warning.
            if (StackShowViews.Count <= 1)
            {
                Debug.LogWarning("当前没有需要隐藏的VR界面，按钮无效果：" + StackShowViews.Count);
                return;
            }
            UIViewBase _baseUI = StackShowViews.Peek();
            _action += () =>
            {
                // The count is checked again when the callback runs, since the stack may have
                // changed while the hide was in progress.
                if (StackShowViews.Count >= 2)
                {
                    _baseUI = StackShowViews.Pop();
                    var _curShowUI = StackShowViews.Peek();
                    _curShowUI.ShowView();
                    UIUpdate += _curShowUI.Update;
                }
            };
            _baseUI.HideView(_action);
            UIUpdate -= _baseUI.Update;
        }

        private void Update()
        {
            // UIUpdate is null whenever no view is shown or after Clear.
            if (UIUpdate != null)
            {
                UIUpdate();
            }
        }
    }
}
