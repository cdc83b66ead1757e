/*
 * Lighter version of the anatomy model view that keeps no colour data. The constructor makes the
 * transform's own colliders triggers, records position and scale, and saves each child renderer's
 * material array by renderer instance ID. SetTransparent only disables colliders and leaves
 * materials alone, while SetOpaque reapplies the saved arrays and enables colliders again;
 * highlight calls do nothing. Hiding shrinks the scale to zero, and Dispose clears the caches and
 * destroys the GameObject at most once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 单个解剖模型
    /// 管理器模型显示 隐藏 透明
    /// </summary>
    public class SingleAnatomyModelView : IAnatomyModelView, IClickObject
    {
        private Transform trans;
        /// <summary>
        /// Keyed by renderer instance ID, so renderers sharing a GameObject name each keep their
        /// own entry.
        /// </summary>
        private Dictionary<string, Material[]> dicMaterials;//用于透明非透明,因为是批处理，所以有的不用改变透明状态
        private Vector3 initPosition;//初始位置

        private Renderer[] meshRenderers;//渲染的组件
        private MeshCollider[] meshColliders;//碰撞体组件
        private Renderer[] otherLightRenders;//渲染的组件
        private bool mState;//是否显示

        private bool mOpaqueState; //true 不透明 false透明

        /// <summary>
        /// enable是否能够被点击
        /// </summary>
        private ClickTypeEnum mClickType;

        private AnatomyOperation operation;
        private Vector3 localScale;
        Texture _diffuseTex;//漫反射贴图
        Texture _normalTex;//法线贴图

        public SingleAnatomyModelView(AnatomyOperation _operation, Transform _trans)
        {
            dicMaterials = new Dictionary<string, Material[]>();
            localScale = Vector3.one;
            operation = _operation;
            trans = _trans;
            meshRenderers = trans.GetComponentsInChildren<Renderer>();
            // Only colliders on the transform itself become triggers; child colliders are left as
            // they are.
            meshColliders = trans.GetComponents<MeshCollider>();
            if (meshColliders.Length > 0)
            {
                for (int i = 0; i < meshColliders.Length; i++)
                {
                    meshColliders[i].isTrigger = true;
                }
            }
            // Local position that OnReset moves the model back to.
            initPosition = trans.localPosition;

            ///初始化
            meshRenderers = trans.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                Material[] _mats = meshRenderers[i].materials;
                // Reading Renderer.materials gives per-renderer material instances; SetOpaque
                // later reassigns these same arrays.
                dicMaterials.Add(meshRenderers[i].GetInstanceID().ToString(), _mats);
            }
            localScale = _trans.localScale;

        }

        /// <summary>
        /// Returns null once the transform's GameObject has been destroyed, through Unity's
        /// overloaded bool conversion.
        /// </summary>
        public string ID => trans ? trans.name : null;

        public Transform Trans => trans;

        public bool State => mState;

        public bool OpaqueState => mOpaqueState;

        public ClickTypeEnum ClickType { get { return mClickType; } set { mClickType = value; } }

        public void Clear()
        {
            // After this the renderer and collider arrays are null, so only Dispose is meant to
            // follow.
            Debug.Log("IAnatomyModelView：Clear()" + this.ID);
            meshRenderers = null;
            meshColliders = null;
            dicMaterials.Clear();
        }

        public void OnReset()
        {
            // Show clears the highlight and restores scale, SetOpaque restores materials and
            // colliders, then the position is reset.
            Show();
            SetNoHighlight();
            SetOpaque();
            trans.localPosition = initPosition;
        }

        /// <summary>
        /// Empty, so the highlight calls from Show and OnReset have no effect on this view.
        /// </summary>
        public void SetHighlight()
        {
        }
        public void SetNoHighlight()
        {
        }

        public void SetOpaque()
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                if (dicMaterials.ContainsKey(meshRenderers[i].GetInstanceID().ToString()))
                {

                    // Puts back the material arrays saved at construction, matched by renderer
                    // instance ID.
                    meshRenderers[i].materials = dicMaterials[meshRenderers[i].GetInstanceID().ToString()];//根据渲染组件的实例ID
                                                                                                //渲染组件实例ID和开始加载的时候字典里面的ID
                }
            }
            for (int i = 0; i < meshColliders.Length; i++)
            {
                meshColliders[i].enabled = true;  //碰撞机
            }
            mOpaqueState = true;
        }
        public void SetTransparent()
        {
            // Materials are not changed, so a transparent piece looks the same; it only stops
            // taking collider hits and reports OpaqueState false.
            for (int i = 0; i < meshColliders.Length; i++)
            {
                meshColliders[i].enabled = false;//断开碰撞
            }
            mOpaqueState = false;   //设置为透明状态
        }


        public void Show()
        {
            SetNoHighlight();
            SetActive(true);//不接收点击
        }
        /// <summary>
        /// 隐藏显示实现
        /// </summary>
        /// <param name="_flag"></param>
        private void SetActive(bool _flag)
        {
            // A zero scale hides the model while the GameObject stays active.
            if (_flag)
            {
                Trans.localScale = localScale;
            }
            else
            {
                Trans.localScale = Vector3.zero;
            }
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
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!disposedValue)
            {
                if (disposing)
                {
                    Debug.Log("解剖模型销毁：" + ID);
                    Clear();
                    GameObject.Destroy(trans.gameObject);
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
