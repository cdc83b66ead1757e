/*
 * Minimal anatomy view that only stores the operation and the transform; the load coroutine
 * creates one for every MeshCollider it finds. Most members are empty, so show, highlight and
 * opacity requests do nothing. Hide records a hidden state, but no member sets it back to true.
 * Dispose logs the ID and destroys the transform's GameObject at most once.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SELBETO.Anatomy
{
    public class SingleModelView : IAnatomyModelView
    {
        private Transform trans;
        private Renderer[] meshRenderers;//渲染的组件
        private MeshCollider[] meshColliders;//碰撞体组件
        private bool mState;//是否显示

        private bool mOpaqueState; //true 不透明 false透明

        /// <summary>
        /// enable是否能够被点击
        /// </summary>
        private ClickTypeEnum mClickType;

        private AnatomyOperation operation;

        public SingleModelView(AnatomyOperation _operation, Transform _trans)
        {
            operation = _operation;
            trans = _trans;
        }

        /// <summary>
        /// Reads trans.name directly, so it needs a transform that has not been destroyed; Dispose
        /// reads it before destroying the object.
        /// </summary>
        public string ID => trans.name;

        public Transform Trans => trans;

        public bool State => mState;

        public bool OpaqueState => mOpaqueState;

        public ClickTypeEnum ClickType { get { return mClickType; } set { mClickType = value; } }

        public void Clear()
        {
        }

        public void OnReset()
        {
        }

        public void SetHighlight()
        {
        }
        public void SetNoHighlight()
        {
        }

        public void SetOpaque()
        {
        }
        public void SetTransparent()
        {
        }


        /// <summary>
        /// Empty, so mState never returns to true after Hide.
        /// </summary>
        public void Show()
        {
        }
        /// <summary>
        /// 隐藏显示实现
        /// </summary>
        /// <param name="_flag"></param>
        private void SetActive(bool _flag)
        {
            mState = _flag;
        }
        public void Hide()
        {
            SetActive(false);
        }
        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes the first Dispose call the only one that destroys the GameObject.
            if (!disposedValue)
            {
                if (disposing)
                {
                    Debug.Log("解剖模型销毁：" + ID);
                    Clear();
                    GameObject.Destroy(trans.gameObject);//销毁模型
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


    }
}
