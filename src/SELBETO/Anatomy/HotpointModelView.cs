/*
 * Wraps a hotspot marker: it hides and shows by scale, highlights through a Highlighter component
 * added at construction, and recolours through the material of the transform's MeshRenderer, which
 * must exist. State is a plain property that Hide and Show do not update.
 */
using DG.Tweening;
using HighlightingSystem;
using UnityEngine;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 个体模型
    /// </summary>
    public class HotpointModelView : IModelView
    {
        private Highlighter highLighter = null;
        private Material mat = null;
        public HotpointModelView( string id, Transform _trans )
        {
            ID = id;
            Trans = _trans;
            // Each construction adds a new Highlighter to the GameObject.
            highLighter = _trans.gameObject.AddComponent<Highlighter>();
            MeshRenderer renderer = _trans.GetComponent<MeshRenderer>();
            // Renderer.material gives this marker its own material instance, so SetColor changes
            // only this marker.
            mat = renderer.material;
        }
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 模型对象
        /// </summary>
        public Transform Trans { get; set; }
        /// <summary>
        /// 是否隐藏模型
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// 隐藏模型
        /// </summary>
        public void Hide()
        {
            Trans.transform.localScale = Vector3.zero;
        }
        /// <summary>
        /// 重置
        /// </summary>
        public void OnReset()
        {
            highLighter.ConstantOff( 0.1f );
            // Show and OnReset set scale to Vector3.one, not the starting scale, so a marker built
            // at scale 2 comes back at 1.
            Trans.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 显示模型
        /// </summary>
        public void Show()
        {
            Trans.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // Unity's overloaded null check also returns true once the object has been destroyed.
            if( Trans == null ) return;
            GameObject.Destroy( Trans.gameObject );
        }
        /// <summary>
        /// 设置高亮
        /// </summary>
        public void SetHighlight()
        {
            highLighter.ConstantOn( Color.green, 0.3f );
        }
        /// <summary>
        /// 取消高亮
        /// </summary>
        public void SetNoHighlight()
        {
            highLighter.ConstantOff( 0.3f );
        }
        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="_color"></param>
        public void SetColor(Color _color)
        {
            mat.color = _color;
        }
    }
}
