/*
 * One method: run the module for an event code with an optional message.
 */
namespace SELBETO
{
    /// <summary>
    /// 事件模块接口，ManageBase按事件码调用Excute
    /// </summary>
    public interface IModuleBase
    {
        void Excute(string eventCode, object Message = null);
    }
}
