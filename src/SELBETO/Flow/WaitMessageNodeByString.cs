/*
 * Waits for a message whose payload, converted with ToString, equals CheckValue; a null payload
 * matches only when CheckValue is null or empty. Check does not call the base version, and it
 * ignores calls made before entry or after the node has succeeded.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 等待一个字符串类型的消息参数触发
    /// </summary>
    [NodeClass("WaitMessageNodeByString", NodeClassAttribute.NodeType.Leaf)]
    public class WaitMessageNodeByString : WaitMessageNode, IMessageNode
    {
        /// <summary>
        /// 待校验值
        /// </summary>
        public string CheckValue;

        /// <summary>
        /// 检查消息值
        /// </summary>
        /// <param name="_data"></param>
        public override void Check(object _data = null)
        {
            if (isOnEnter == false)
            {
                Debug.Log("[NodeState]：" + gameObject.name);
            }
            else
            {
                if (nodeState != NodeState.Success)
                {
                    if (_data != null)
                    {
                        // The comparison is exact and case-sensitive: a CheckValue of "5" matches
                        // an int payload of 5, but not "05".
                        if (CheckValue == _data.ToString())
                        {
                            isSuccess = true;
                        }
                    }
                    //如果传入的数据是空并且 等待的string值是空（inspector中的string为空）
                    else if(string.IsNullOrEmpty(CheckValue))
                    {
                        isSuccess = true;
                    }
                }
            }
        }
    }
}
