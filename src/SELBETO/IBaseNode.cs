/*
 * Flow node contract: an ID plus Tick, which returns a NodeState, and reset, stop and dispose
 * calls.
 */
namespace SELBETO
{
    /// <summary>
    /// 流程节点接口
    /// </summary>
    public interface IBaseNode
    {
        string ID { get; set; }

        NodeState Tick();

        void OnReset();

        void OnStop();

        void Dispose();
    }
}
