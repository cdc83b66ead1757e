/*
 * Flow action node that hides the panel named by UIViewName when it is entered. With IsWait set,
 * it reports Ended only when VRUIManager runs the hide callback; otherwise it reports Ended at
 * once. OnRun returns that state on every tick.
 */
using SELBETO.UI;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace SELBETO.Flow
{
    /// <summary>
    /// VRUI面板隐藏动作
    /// </summary>
    public class VRUIHideAction : ActionNode
    {
        public string UIViewName;
        public VRUIHideAction() : base() { }

        public override void OnEnter()
        {
            base.OnEnter();
            if (!string.IsNullOrEmpty(UIViewName))
            {
                if (IsWait)
                {
                    MonoSingleton<VRUIManager>.Instance.HideUIView(UIViewName, () => { nodeState = NodeState.Ended; });
                }
                else
                {
                    MonoSingleton<VRUIManager>.Instance.HideUIView(UIViewName);
                    nodeState = NodeState.Ended;
                }
            }
            else
            {
                // On this path nodeState is not set to Ended here, so OnRun keeps returning
                // whatever state base OnEnter left.
                Debug.LogError("[界面管理器]–隐藏面板失败，没有设置面板名");
            }
        }

        public override NodeState OnRun()
        {
            return nodeState;
        }
    }
}
