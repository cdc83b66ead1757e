/*
 * Wraps one anatomy model's transform and controls its visibility, highlight colour and X-ray
 * look. The constructor turns the transform's own colliders into triggers, records position and
 * scale, and saves every child renderer's material array by renderer instance ID, along with each
 * material and its starting _Color in matching order; AddOtherLight registers helper renderers the
 * same way. SetHighlight tints the tracked materials green and SetNoHighlight restores the saved
 * colours by index. SetTransparent swaps each child renderer's materials for the shared xray
 * material and disables the colliders, and SetOpaque puts the saved arrays back. Hiding shrinks
 * the scale to zero rather than deactivating the object.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 解剖模型
    /// 管理器模型显示 隐藏 X光 赋值(辅助渲染器)
    /// </summary>
    public class AnatomyModelView : IAnatomyModelView, IClickObject
    {
        private Transform trans;
        /// <summary>
        /// Flat list of every tracked material; entry i lines up with colors[i]. Two renderers with
        /// 2 and 1 materials give entries 0 and 1 from the first and entry 2 from the second.
        /// </summary>
        private List<Material> materials;//存放渲染的组件材质集合
        /// <summary>
        /// Keys are renderer instance IDs as strings; values are the material arrays read at
        /// registration, which SetOpaque reapplies after SetTransparent replaced them.
        /// </summary>
        private Dictionary<string, Material[]> dicMaterials;//用于透明非透明
        private Vector3 initPosition;//初始位置

        /// <summary>
        /// Shared by all instances and loaded from Resources under "xray" by the first constructor
        /// that finds it null.
        /// </summary>
        public static Material XrayMat;   //// xray材质 
        private Renderer[] meshRenderers;//渲染的组件
        private MeshCollider[] meshColliders;//碰撞体组件
        private Renderer[] otherLightRenders;//渲染的组件
        private bool mState;//是否显示

        private bool mOpaqueState; //true 不透明 false透明

        private bool mHighlightState; //true高亮 false 不透明

        /// <summary>
        /// enable是否能够被点击
        /// </summary>
        private ClickTypeEnum mClickType;

        private AnatomyOperation operation;
        /// <summary>
        /// Scale captured at construction; Show restores it after Hide set the scale to zero.
        /// </summary>
        private Vector3 localScale;
        Texture _diffuseTex;//漫反射贴图
        Texture _normalTex;//法线贴图
        /// <summary>
        /// Starting _Color of each material, index-aligned with materials, used by SetNoHighlight.
        /// </summary>
        private SimpleList<Color> colors;//颜色

        public AnatomyModelView(AnatomyOperation _operation, Transform _trans)
        {
            materials = new List<Material>();
            dicMaterials = new Dictionary<string, Material[]>();
            localScale = Vector3.one;
            colors = new SimpleList<Color>();
            operation = _operation;
            trans = _trans;
            //材质
            meshRenderers = trans.GetComponentsInChildren<Renderer>();
            // Only colliders on the transform itself are collected, not those on children.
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
            if (XrayMat == null) XrayMat = Resources.Load<Material>("xray"); //设置Xray材质

            ///初始化
            meshRenderers = trans.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                // Reading Renderer.materials gives the renderer its own material instances, so the
                // colour changes below affect only this model.
                Material[] _mats = meshRenderers[i].materials;
                ///赋值
                dicMaterials.Add(meshRenderers[i].GetInstanceID().ToString(), _mats);
                ///赋值渲染器材质
                for (int j = 0; j < _mats.Length; j++)
                {
                    materials.Add(_mats[j]);
                    colors.Add(_mats[j].GetColor("_Color"));
                }
            }
            localScale = _trans.localScale;

        }

        public string ID => trans ? trans.name : null;

        public Transform Trans => trans;

        public bool State => mState;

        public bool OpaqueState => mOpaqueState;

        public bool HightlightState => mHighlightState;
        public ClickTypeEnum ClickType { get { return mClickType; } set { mClickType = value; } }
        /// <summary>
        /// 添加辅助光
        /// </summary>
        /// <param name="otherLight"></param>
        public void AddOtherLight(AnatomyModelLight otherLight)
        {
            // Replaces any earlier helper renderer set; only renderers not already stored get
            // added.
            otherLightRenders = otherLight.renderers;
            if (otherLightRenders != null)
            {
                for (int i = 0; i < otherLightRenders.Length; i++)
                {
                    Debug.Log("渲染组件" + otherLightRenders[i].gameObject);
                    Material[] _mats = otherLightRenders[i].materials;
                    ///赋值
                    if (!dicMaterials.ContainsKey(otherLightRenders[i].GetInstanceID().ToString()))
                    {
                        dicMaterials.Add(otherLightRenders[i].GetInstanceID().ToString(), _mats);
                        ///赋值渲染器材质
                        for (int j = 0; j < _mats.Length; j++)
                        {
                            materials.Add(_mats[j]);
                            colors.Add(_mats[j].GetColor("_Color"));
                        }
                    }

                }
            }
        }

        public void Clear()
        {
            // Called from Dispose; afterwards the renderer and collider arrays are null, so the
            // material-swapping methods are not meant to be called on a cleared view.
            Debug.Log("IAnatomyModelView：Clear()" + this.ID);
            meshRenderers = null;
            meshColliders = null;
            materials.Clear();
            dicMaterials.Clear();
        }

        public void OnReset()
        {
            // Show already clears the highlight; SetOpaque then restores materials and colliders,
            // and the position is reset last.
            Show();
            SetNoHighlight();
            SetOpaque();
            trans.localPosition = initPosition;
        }

        public void SetHighlight()
        {
            mHighlightState = true;
            Debug.Log("高亮覆盖：" + trans.name);
            for (int i = 0; i < materials.Count; i++)
            {

                // Each material keeps its own alpha under the green tint, and a zero alpha is
                // raised so the piece still shows faintly. Alpha 0.5 gives (0,1,0,0.5); alpha 0
                // gives (0,1,0,0.2).
                float temppAlpha = materials[i].color.a;
                if (temppAlpha == 0.0f)
                {
                    temppAlpha = 0.2f;
                }
                materials[i].SetColor("_Color", new Color(0f, 1f, 0f, temppAlpha));

            }
        }
        public void SetNoHighlight()
        {
            mHighlightState = false;
            Debug.Log("关闭高亮");
            for (int i = 0; i < materials.Count; i++)
            {
                // Restores by index, so materials and colors must stay the same length and order.
                materials[i].SetColor("_Color", colors[i]);
            }
        }

        public void SetOpaque()
        {

            // Only walks the model's own child renderers, so helper renderers added by
            // AddOtherLight keep whatever materials they hold.
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                if (dicMaterials.ContainsKey(meshRenderers[i].GetInstanceID().ToString()))
                {

                    meshRenderers[i].materials = dicMaterials[meshRenderers[i].GetInstanceID().ToString()];

                }
            }
            for (int i = 0; i < meshColliders.Length; i++)
            {
                meshColliders[i].enabled = true;
            }
            mOpaqueState = true;
        }
        public void SetTransparent()
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                // One xray slot per existing material so the renderer keeps the same number of
                // material slots.
                Material[] _materials = new Material[meshRenderers[i].materials.Length];
                for (int n = 0; n < _materials.Length; n++)
                {
                    _materials[n] = XrayMat;
                    Debug.Log(XrayMat);
                }
                meshRenderers[i].materials = _materials;
            }
            for (int i = 0; i < meshColliders.Length; i++)
            {
                // With colliders off the transparent piece no longer takes collider hits.
                meshColliders[i].enabled = false;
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
            // A zero scale hides the model while the GameObject stays active, so its components
            // keep running.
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
            // The flag makes a second Dispose do nothing, so Clear and Destroy run at most once.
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
