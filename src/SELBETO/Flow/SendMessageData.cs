/*
 * Serializable pair of a MessageDataType and a string Value. GetDataType maps the enum to a
 * System.Type, and GetDataValue parses Value into a boxed string, int, float or bool.
 */
using System;

namespace SELBETO.Flow
{
    /// <summary>
    /// 发送消息数据类
    /// </summary>
    [System.Serializable]
    public class SendMessageData
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        [UnityEngine.SerializeField]
        public MessageDataType Type;

        /// <summary>
        /// 值
        /// </summary>
        [UnityEngine.SerializeField]
        public string Value;

        public Object GetDataType()
        {
            // A value outside the four listed cases falls to default and returns null.
            Type type = null;
            switch (Type)
            {
                case MessageDataType.String:
                    type = typeof(string);
                    break;
                case MessageDataType.Int:
                    type = typeof(int);
                    break;
                case MessageDataType.Float:
                    type = typeof(float);
                    break;
                case MessageDataType.Bool:
                    type = typeof(bool);
                    break;
                default:
                    break;
            }
            return type;
        }

        /// <summary>
        /// 获取数据值
        /// </summary>
        /// <returns></returns>
        public Object GetDataValue()
        {
            Object value = null;
            // A null or empty Value returns an empty string whatever Type is, so an Int entry with
            // no text yields "" rather than 0. SendMessageToCenter tests for exactly this through
            // ToString().
            if (string.IsNullOrEmpty(Value))
            {
                return "";
            }
            switch (Type)
            {
                case MessageDataType.String:
                    value = Value;
                    break;
                case MessageDataType.Int:
                    // Parse throws on text that does not fit the type, for example "abc" as Int.
                    // The int and float parsing follows the current culture.
                    value = Int32.Parse(Value);
                    break;
                case MessageDataType.Float:
                    value = float.Parse(Value);
                    break;
                case MessageDataType.Bool:
                    value = bool.Parse(Value);
                    break;
                default:
                    break;
            }
            return value;
        }

        /// <summary>
        /// 消息数据类型枚举
        /// </summary>
        public enum MessageDataType
        {
            String,
            Int,
            Float,
            Bool,
        }
    }
}
