/*
 * Abstract base for a UI panel. It holds the panel's GameObject, a data object, prefab path and
 * name, and display settings. Its virtual show, hide, freeze, reshow, update and dispose steps
 * mostly toggle the GameObject's active state. Subclasses register pointer events on named child
 * objects through UIEventListener. They can close themselves with HideSelf, which asks
 * UIMgr.Instance to hide the panel by its short type name.
 */
using System;
using UnityEngine;
using SELBETO;

namespace SELBETO.UI
{
    public abstract class UIViewBase : IDisposable
    {
        /// <summary>
        /// UI对象
        /// </summary>
        public GameObject UIObject;
        /// <summary>
        /// UIData数据
        /// </summary>
        public System.Object UIData;

        public string UIPath;
        public string UIPrefabName;
        /// <summary>
        /// UI显示类型
        /// </summary>
        public UIDisplayType UIDisType = new UIDisplayType();
        public UIViewBase()
        {
            // The default prefab name is the runtime subclass name. The object-taking constructor
            // leaves UIPrefabName null, while UIDisType is still initialised by its field
            // initializer.
            UIPrefabName = this.GetType().Name;
        }
        public UIViewBase(object _object)
        {
        }
        /// <summary>
        /// 初始化视图
        /// </summary>
        public virtual void InitView()
        {
            // Unlike the other steps this has no null check, so UIObject must be assigned before
            // InitView is called.
            UIObject.SetActive(false);
        }
        /// <summary>
        /// 切换场景时调用刷新视图
        /// </summary>
        public virtual void Refresh()
        {
        }
        /// <summary>
        /// 显示UI
        /// </summary>
        public virtual void ShowView(Action _action = null)
        {
            if (UIObject != null)
            {
                UIObject.SetActive(true);
                if (_action != null)
                {
                    _action();
                }
            }
        }
        /// <summary>
        /// 隐藏视图
        /// </summary>
        /// <param name="_action">Action.</param>
        public virtual void HideView(Action _action = null)
        {
            if (UIObject != null)
            {
                // The deactivation is appended after the caller's action, so that action runs
                // while the panel is still active. Because the delegate is non-null after +=, the
                // check below always passes.
                _action += () =>
                {
                    UIObject.SetActive(false);
                };
                if (_action != null)
                {
                    _action();
                }
            }
        }

        /// <summary>
        /// 冻结视图
        /// </summary>
        public virtual void FreezeView()
        {
            if (UIObject != null)
            {
                UIObject.SetActive(false);
            }
        }

        /// <summary>
        /// 重新显示视图
        /// </summary>
        public virtual void ReShowView()
        {
            if (UIObject != null)
            {
                UIObject.SetActive(true);
            }
        }
        /// <summary>
        /// 更新视图
        /// </summary>
        public virtual void UpdateView(System.Object _uiData = null)
        {
            // Passing null keeps the previous data.
            if (_uiData != null)
            {
                UIData = _uiData;
            }
        }

        public virtual void Update()
        {
        }

        public virtual void Dispose()
        {
            UIData = null;
            // Unity destroys the object at the end of the frame, not immediately.
            MonoBehaviour.Destroy(UIObject);
        }

        protected void RegistButtonClickEvent(string buttonName, Action<object> delHandle)
        {
            // The named child must exist under UIObject.
            GameObject goButton = Util.FindChildTrans(UIObject, buttonName).gameObject;
            RegistButtonEvent(goButton, EventTriggerType.PointerClick, delHandle);
        }

        protected void RegistButtonClickEvent(GameObject goButton, Action<object> delHandle)
        {
            RegistButtonEvent(goButton, EventTriggerType.PointerClick, delHandle);
        }

        protected void RegistButtonEvent(string buttonName, EventTriggerType ettype, Action<object> delHandle)
        {
            GameObject goButton = Util.FindChildTrans(UIObject, buttonName).gameObject;
            RegistButtonEvent(goButton, ettype, delHandle);
        }

        protected void RegistButtonEvent(GameObject goButton, EventTriggerType ettype, Action<object> delHandle)
        {
            UIEventListener.AddListener(goButton, ettype, delHandle);
        }

        protected void HideSelf(Action _action = null)
        {
            // Uses ToString, which for a type that does not override it returns the full type
            // name.
            string _name = ToString();
            // Strips the namespace from the type name, for example "SELBETO.UI.LoginView" becomes
            // "LoginView", which is then used as the key passed to HideUI.
            if (_name.Contains("."))
            {
                int _nameLastNumber = _name.LastIndexOf(".");
                _name = _name.Substring(_nameLastNumber + 1);
            }
            UIMgr.Instance.HideUI(_name, _action);
        }
    }
}
