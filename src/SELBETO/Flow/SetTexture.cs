using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 设置材质贴图
    /// </summary>
    [NodeClass("SetTexture", NodeClassAttribute.NodeType.Leaf), ExecuteInEditMode]
    public class SetTexture : ActionNode
    {
        /// <summary>
        /// 节点所有的材质
        /// </summary>
        [HideInInspector]
        public Material Mat;

        /// <summary>
        /// 节点所有的材质名字
        /// </summary>
        [NodeParameter("MeshObjectName")]
        public string MeshObjectName;

        /// <summary>
        /// 索引
        /// </summary>
        [NodeParameter("MaterialIndex")]
        public int MaterialIndex;

        /// <summary>
        /// 贴图资源
        /// </summary>
        [HideInInspector]
        public Texture Tex;

        /// <summary>
        /// 贴图路径
        /// </summary>
        [NodeParameter("TexurePath")]
        public string TexurePath;
        protected override void Awake()
        {
            base.Awake();
            // ExecuteInEditMode makes this lookup also run in the editor.
            GameObject go = GetSceneObject(MeshObjectName);
            if (go == null)
            {
                Debug.LogError(name + MeshObjectName + "节点没有绑定网格对象!");
                return;
            }

            MeshRenderer mr = go.GetComponent<MeshRenderer>();
            // Renderer.materials returns copies for this renderer, so the change does not affect
            // other objects that share the material.
            Material[] materials = mr.materials;
            // MaterialIndex must be within the renderer's material count.
            Mat = materials[MaterialIndex];
            // The texture is loaded from the path only when Tex was not assigned elsewhere; when it
            // is still null OnEnter only logs.
            if (Tex == null)
            {
                Tex = NodeUtil.GetTexture(TexurePath);
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();
            if (Mat == null || Tex == null)
            {
                Debug.LogError("贴图未初始化成功！");
                return;
            }
            Mat.mainTexture = Tex;
            // Success is set only when the texture was applied; otherwise the node keeps its
            // previous state.
            nodeState = NodeState.Success;
        }

        public override NodeState OnRun()
        {
            return nodeState;
        }

        public override void SetAttribute()
        {
        }
    }
}
