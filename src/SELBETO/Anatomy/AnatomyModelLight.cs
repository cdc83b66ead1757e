/*
 * Holds extra renderers that AnatomyModelView.AddOtherLight adds to a model view's material
 * tracking.
 */
using UnityEngine;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 解剖模型的辅助渲染器，用于从模型的其他阶段为本体打开（本体透明状态）
    /// </summary>
    public class AnatomyModelLight : MonoBehaviour
    {
        public Renderer[] renderers;//渲染组件
    }
}
