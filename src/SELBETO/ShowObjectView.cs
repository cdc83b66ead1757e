/*
 * Unity component for one displayable model part that implements show, hide, highlight and
 * transparency on top of ShowObjectViewBase. Awake caches the renderers and this object's mesh
 * colliders, makes the colliders triggers, records the local position for OnReset and loads the
 * shaders and X-ray material named in Config; Start then saves each renderer's materials.
 * Highlight and normal switch the shader on those saved materials in place, transparency swaps
 * renderer materials for the X-ray one and back, and show/hide toggles renderers and colliders.
 * The base-class state flags are checked first, so a call that would not change the state returns
 * early.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    /// 观察模型复位
    /// </summary>
    public  class ShowObjectView : ShowObjectViewBase
    {
        /// <summary>
        /// 父对象
        /// </summary>
        IShowObjectView parentView;

        /// <summary>
        /// 材质列表（临时）
        /// </summary>
        List<Material> materials = new List<Material>();
        /// <summary>
        /// 材质词典
        /// </summary>
        Dictionary<string, Material[]> dicMaterials = new Dictionary<string, Material[]>();
        /// <summary>
        /// 高亮shader
        /// </summary>
        Shader highLightShader;
        /// <summary>
        /// 正常的shader
        /// </summary>
        Shader normalShader;
        /// <summary>
        /// 高亮材质
        /// </summary>
        Material highlightMat;
        /// <summary>
        /// 初始的位置
        /// </summary>
        Vector3 initialPosition;
        /// <summary>
        /// 半透明材质
        /// </summary>
        Material XrayMaterial;
        /// <summary>
        /// 模型上所有mesh列表
        /// </summary>
        Renderer[] meshRenderers;
        /// <summary>
        /// 碰撞体
        /// </summary>
        MeshCollider[] meshColliders;

        //高光贴图
        Texture _diffuseTex;
        //法线贴图
        Texture _normalTex;
        

        public ShowObjectView()
        { }
        protected override void Awake()
        {
            base.Awake();
            // GetComponentsInChildren includes this object's own renderer, while colliders are
            // taken from this object only.
            meshRenderers = gameObject.GetComponentsInChildren<Renderer>();
            meshColliders = gameObject.GetComponents<MeshCollider>();
            if (meshColliders.Length > 0)
            {
                //碰撞体触发模式
                for (int i = 0; i < meshColliders.Length; i++)
                {
                    meshColliders[i].isTrigger = true;
                }
            }
            initialPosition = trans.localPosition;
            // The view starts as shown, so a first Show returns early and a first Hide runs.
            mState = true;
            // Shader.Find and Resources.Load give null when the names in Config do not match an
            // asset.
            highLightShader = Shader.Find(Config.XYHlightShader);
            normalShader = Shader.Find(Config.XYNormalShader);
            XrayMaterial = Resources.Load<Material>(Config.XYXrayMatPath);
            if (trans.parent != null)
            {
                parentView = trans.parent.GetComponent<IShowObjectView>();
            }
        }
        protected override void Start()
        {
            base.Start();
            // Copies of each renderer's materials are saved per renderer instance, so
            // SetNoTransparent can put them back after X-ray.
            for (int i = 0; i < GetComponentsInChildren<Renderer>().Length; i++)
            {
                Renderer _temp_obj = GetComponentsInChildren<Renderer>()[i];
                Material[] _materials = _temp_obj.materials;
                // Renderer.materials returns instanced materials, and the same Material objects
                // are stored here and listed in materials, so shader changes made for highlighting
                // also show in the arrays that SetNoTransparent restores.
                dicMaterials[_temp_obj.GetInstanceID().ToString()] = _materials;              
                for (int k = 0; k < _materials.Length; k++)
                {
                    materials.Add(_materials[k]);
                }
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            materials.Clear();
            dicMaterials.Clear();
            this.HideSignLabel();
        }


        /// <summary>
        /// 高亮状态
        /// </summary>
        public override void DisplayHighLight()
        {
            // Highlighting edits each saved material in place: the main texture and any _BumpMap
            // are carried into the highlight shader's slots, and the Config.XYHlightCb texture is
            // cleared.
            if (mSelectState == true) return;
            base.DisplayHighLight();
            for (int i = 0; i < materials.Count; i++)
            {
                _diffuseTex = materials[i].mainTexture;
                _normalTex = null;
                // Materials without _BumpMap pass null, which clears the normal-map slot on the
                // highlight shader.
                if (materials[i].HasProperty("_BumpMap"))
                {
                    _normalTex = materials[i].GetTexture("_BumpMap");
                }
                materials[i].shader = highLightShader;
                materials[i].SetTexture(Config.XYHlightDifTex, _diffuseTex);
                materials[i].SetTexture("_BumpMap", _normalTex);
                materials[i].SetTexture(Config.XYHlightCb, null);
            }
        }
        /// <summary>
        /// 恢复正常状态
        /// </summary>
        public override void DisplayNormal()
        {
            // Returning to normal only swaps the shader back; the textures set for the highlight
            // stay on the material.
            if (mSelectState == false) return;
            base.DisplayNormal();
            Debug.Log(mSelectState.ToString() + " " + Name + " 设置为Normal Shader");
            for (int i = 0; i < materials.Count; i++)
            {
                materials[i].shader = normalShader;
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        public override void Show()
        {
            if (mState) return;
           
            
            base.Show();
            // Only renderers and colliders are switched, so the GameObject and its scripts stay
            // active while hidden.
            SetActive(true);
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        public override void Hide()
        {
            if (!mState) return;
           
            
            base.Hide();
            SetActive(false);
            this.HideSignLabel();
            // Hide also calls DisplayNormal, so a part shown again comes back unhighlighted when
            // the selection flag was set.
            DisplayNormal();
        }
        /// <summary>
        /// 透明化
        /// </summary>
        public override void SetTransparent()
        {
            if (mTransparentState)
                return;
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                // Each renderer keeps its material count, with every slot filled by the shared
                // X-ray material, so meshes with several materials become fully transparent.
                Material[] materialArray = new Material[meshRenderers[i].materials.Length];
                for (int j = 0; j < materialArray.Length; j++)
                {
                    materialArray[j] = XrayMaterial;
                }
                meshRenderers[i].materials = materialArray;
            }
            mTransparentState = true;
            // Listeners are notified only when the state actually changes, because of the early
            // return above.
            if (mTransparentChanged != null)
                mTransparentChanged(mTransparentState);
        }
        /// <summary>
        /// 恢复正常
        /// </summary>
        public override void SetNoTransparent()
        {
            if (!mTransparentState) return;
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                // A renderer with no saved entry keeps the X-ray material.
                if (dicMaterials.ContainsKey(meshRenderers[i].GetInstanceID().ToString()))
                {
                    meshRenderers[i].materials = dicMaterials[meshRenderers[i].GetInstanceID().ToString()];
                }
            }
            mTransparentState = false;
            if (mTransparentChanged != null)
                mTransparentChanged(mTransparentState);
        }

        /// <summary>
        /// 复位
        /// </summary>
        public override void OnReset()
        {
            // Only the local position is restored here, and the base OnReset runs afterwards.
            trans.localPosition = initialPosition;
            base.OnReset();
        }
      
        private void SetActive(bool _flag)
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                meshRenderers[i].enabled = _flag;
            }
            for (int i = 0; i < meshColliders.Length; i++)
            {
                meshColliders[i].enabled = _flag;
            }
        }
    }
}
