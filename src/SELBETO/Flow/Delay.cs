/*
 * Leaf node that stays Executing until the accumulated frame time reaches delayTime, then reports
 * Success.
 */
using UnityEngine;


namespace SELBETO.Flow
{
    /// <summary>
    /// 延迟节点
    /// </summary>
    [NodeClass("Delay", NodeClassAttribute.NodeType.Leaf)]
    public class Delay : ActionNode
    {
        /// <summary>
        /// 延迟的时间
        /// </summary>
        [NodeParameter("delayTime")]
        public float delayTime;
        float m_timer;

        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override NodeState OnRun()
        {
            // The timer counts up across ticks, so with delayTime 1.5 at 60 fps the node succeeds
            // on about the 90th tick; a delayTime of 0 or less succeeds on the first tick.
            m_timer += Time.deltaTime;
            if (m_timer >= delayTime)
            {
                nodeState = NodeState.Success;
            }
            else
            {
                nodeState = NodeState.Executing;
            }
            return nodeState;
        }

        public override void OnReset()
        {
            base.OnReset();
            m_timer = 0f;
        }

        public override void OnStop()
        {
            Debug.Log("在延迟节点被结束前重置f变量和手动调用OnExit()。");
            base.OnStop();
            // OnReset zeroes the timer so the delay starts over, while OnStop fills it to
            // delayTime so the next OnRun succeeds at once.
            m_timer = delayTime;
        }
    }
}
