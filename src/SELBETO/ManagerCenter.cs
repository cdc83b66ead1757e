/*
 * Routes a message to one module manager picked by an integer area code. Each overload converts
 * its arguments to an int area code and a string event code and forwards to the (int, string)
 * overload. That overload switches on the area code and calls Excute on the matching manager's
 * singleton with the event code and message.
 */
using UnityEngine;
namespace SELBETO
{
    ///<summary>事件管理器，能够传递数据消息
    /// 事件派发，所以使用的时候尽量使用已有的事件
    ///</summary>
    public class ManagerCenter
    {
        public const string DISPATCH_TIP = "DISPATCH_TIP";
        public static void Dispatch(AreaCode areaCode, string eventCode, object message = null)
        {
            Dispatch((int)areaCode, eventCode, message);
        }
        public static void Dispatch(string areaCode, string eventCode, object message = null)
        {
            // int.Parse throws FormatException for non-numeric text, e.g. "CAMERA", and
            // OverflowException beyond int range.
            Dispatch(int.Parse(areaCode), eventCode, message);
        }
        /// <summary>
        /// The numeric event code becomes its decimal text. For example, Dispatch(AreaCode.Node, 3,
        /// msg) becomes NodeModuleManager.Instance.Excute("3", msg), so a handler must have bound
        /// "3".
        /// </summary>
        public static void Dispatch(AreaCode areaCode, int eventCode, object message = null)
        {
            Dispatch((int)areaCode, eventCode.ToString(), message);
        }
        public static void Dispatch(int areaCode, int eventCode, object message = null)
        {
            Dispatch(areaCode, eventCode.ToString(), message);
        }
        public static void Dispatch(int areaCode, string eventCode, object message = null)
        {
            // The enum cases are compared as ints, so a parsed string or a raw int reaches the
            // same manager as the matching AreaCode value.
            switch (areaCode)
            {
                case (int)AreaCode.UI:
                    UIModuleManager.Instace.Excute(eventCode, message);
                    break;
                case (int)AreaCode.CAMERA:
                    CameraModuleManager.Instance.Excute(eventCode, message);
                    break;
                case (int)AreaCode.Node:
                    NodeModuleManager.Instance.Excute(eventCode, message);
                    break;
                case (int)AreaCode.Scene:
                    SceneModuleManager.Instance.Excute(eventCode, message);
                    break;
                case (int)AreaCode.OBJ:
                    SceneObjctManager.Instance.Excute(eventCode, message);
                    break;
                case (int)AreaCode.State:
                    StateModuleManager.Instance.Excute(eventCode, message);
                    break;
                // Unknown area codes are ignored silently, with no warning.
                default:
                    break;
            }
        }
    }


}
