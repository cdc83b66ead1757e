/*
 * Asks the mobile host for the GetCommonPath and BookModelXML strings and tells it to quit through
 * UnityQuit.
 */
namespace SELBETO
{
    /// <summary>
    /// 与移动端宿主通信的接口
    /// </summary>
    public interface ISendMsgMobile
    {
        string GetCommonPath();

        string BookModelXML();

        void UnityQuit();
    }
}
