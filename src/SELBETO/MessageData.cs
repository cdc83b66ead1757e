/*
 * Supplies fixed message names and carriers for one to four values; in each generic form the Arg
 * properties are assigned only in its constructor and can only be read from outside. The generic
 * forms do not derive from one another, so a MessageData<string> is not a MessageData<string,
 * Action>. The non-generic MessageData is the two-value form, with the text in Arg1 and the
 * callback in Arg2.
 */
using System;

namespace SELBETO
{
    /// <summary>
    /// 消息数据：常用的消息名和一条带确认回调的消息（提示文字，确认回调）
    /// </summary>
    public class MessageData : MessageData<string, Action>
    {
        /// <summary>
        /// Each message name string equals its constant's own name.
        /// </summary>
        public const string OPEN_HOME = "OPEN_HOME";
        public const string OPEN_AR = "OPEN_AR";
        public const string OPEN_STARTMASK = "OPEN_STARTMASK";
        public const string OPEN_WARN = "OPEN_WARN";
        public const string OPEN_QUIT = "OPEN_QUIT";
        public const string COMMON_WINDOWID_BUTTONS = "COMMON_WINDOWID_BUTTONS";
        public const string COMMON_WINDOWID_HIERARCHY = "COMMON_WINDOWID_HIERARCHY";

        /// <summary>
        /// 遮罩的显示/隐藏
        /// </summary>
        public enum UIMaskEntry
        {
            Show,
            Hide
        }

        /// <summary>
        /// Hands the text and callback to the two-value base unchanged; neither is checked for null
        /// here.
        /// </summary>
        public MessageData(string _message, Action _action) : base(_message, _action)
        {
        }
    }

    /// <summary>
    /// 一个参数的消息数据
    /// </summary>
    public class MessageData<T1>
    {
        /// <summary>
        /// The private setter is used only by the constructor, so a carrier keeps the values it was
        /// built with.
        /// </summary>
        public T1 Arg1 { get; private set; }

        public MessageData(T1 _arg1)
        {
            Arg1 = _arg1;
        }
    }

    /// <summary>
    /// 两个参数的消息数据
    /// </summary>
    public class MessageData<T1, T2>
    {
        public T1 Arg1 { get; private set; }
        public T2 Arg2 { get; private set; }

        public MessageData(T1 _arg1, T2 _arg2)
        {
            Arg1 = _arg1;
            Arg2 = _arg2;
        }
    }

    /// <summary>
    /// 三个参数的消息数据
    /// </summary>
    public class MessageData<T1, T2, T3>
    {
        public T1 Arg1 { get; private set; }
        public T2 Arg2 { get; private set; }
        public T3 Arg3 { get; private set; }

        public MessageData(T1 _arg1, T2 _arg2, T3 _arg3)
        {
            Arg1 = _arg1;
            Arg2 = _arg2;
            Arg3 = _arg3;
        }
    }

    /// <summary>
    /// 四个参数的消息数据
    /// </summary>
    public class MessageData<T1, T2, T3, T4>
    {
        public T1 Arg1 { get; private set; }
        public T2 Arg2 { get; private set; }
        public T3 Arg3 { get; private set; }
        public T4 Arg4 { get; private set; }

        public MessageData(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4)
        {
            Arg1 = _arg1;
            Arg2 = _arg2;
            Arg3 = _arg3;
            Arg4 = _arg4;
        }
    }
}
