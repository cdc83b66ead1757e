/*
 * Pairs an event code with an optional payload, which stays null when the constructor gets only
 * the code.
 */
namespace SELBETO
{
    ///<summary>管理器推送
    ///管理想要推送的数据结构,统一使用 Dispatch（推送ID,消息）进行推送
    /// </summary>
    public class ManagerEventMessage
    {
        public string Code;
        public object Message;
        public ManagerEventMessage(string _code, object _msg = null)
        {
            Code = _code;
            Message = _msg;
        }
    }

}
