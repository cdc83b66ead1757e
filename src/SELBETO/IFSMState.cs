namespace SELBETO
{
    /// <summary>
    /// 状态机状态接口: a state is kept under its Name.
    /// </summary>
    public interface IFSMState
    {
        string Name { get; set; }

        void OnEnter();

        void OnExit();

        void Update();

        void Dispose();
    }
}
