/*
 * Leaf node that opens a UI view through the VRUIManager singleton, passing a position target and
 * one argument. OnEnter copies the field picked by objectType into Value, then calls ShowUIView.
 * With IsWait a completion callback sets Success; otherwise the node succeeds at once.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 打开UI
    /// </summary>
    [NodeClass("VRUIShowAction", NodeClassAttribute.NodeType.Leaf)]
    public class VRUIShowAction : ActionNode
    {
        /// <summary>
        /// 传递的参数类型
        /// </summary>
        public enum ObjectType
        {
            /// <summary>
            /// Null matches no case in OnEnter, so Value keeps whatever it held before.
            /// </summary>
            Null,
            GameObject,
            Transform,
            String,
            Float,
            Int,
            ScriptableObject,
        }

        public ObjectType objectType;
        
        /// <summary>
        /// UI名字
        /// </summary>
        public string UIViewName;

        /// <summary>
        /// 指示目标位置对象
        /// </summary>
        public GameObject ShowPositionTarget;

        /// <summary>
        /// 传递给UI的参数
        /// </summary>
        public object Value;

        public string stringValue;
        public int intValue;
        public float floatValue;
        public Transform transformValue;
        public GameObject gameObjectValue;
        [SerializeField]
        public ScriptableObject objectData;

        public override void OnEnter()
        {
            switch (objectType)
            {
                case ObjectType.GameObject:
                    Value = gameObjectValue;
                    break;
                case ObjectType.Transform:
                    Value = transformValue;
                    break;
                case ObjectType.Float:
                    // Float and Int values are boxed when they are stored in the object-typed
                    // Value.
                    Value = floatValue;
                    break;
                case ObjectType.String:
                    Value = stringValue;
                    break;
                case ObjectType.Int:
                    Value = intValue;
                    break;
                case ObjectType.ScriptableObject:
                    Value = objectData;
                    break;
            }

            base.OnEnter();
            // With an empty UIViewName nothing is shown and only an error is logged.
            if (!string.IsNullOrEmpty(UIViewName))
            {
                if (IsWait)
                {
                    // In wait mode this callback is the only way to reach Success, since OnRun
                    // just returns nodeState.
                    MonoSingleton<VRUIManager>.Instance.ShowUIView(UIViewName, ShowPositionTarget, Value, () => { nodeState = NodeState.Success; });
                }
                else
                {
                    MonoSingleton<VRUIManager>.Instance.ShowUIView(UIViewName, ShowPositionTarget, Value, null);
                    nodeState = NodeState.Success;
                }
            }
            else
            {
                Debug.LogError("请输入UIViewName");
            }
        }

        public override NodeState OnRun()
        {
            return nodeState;
        }
    }
}
