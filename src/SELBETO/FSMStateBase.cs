/*
 * A base state whose hooks all do nothing, so a subclass overrides only what it needs; its Name
 * defaults to the runtime type name.
 */
namespace SELBETO
{
    /// <summary>
    /// FSM状态基类
    /// </summary>
    public class FSMStateBase : IFSMState
    {
        public FSMStateBase()
        {
            // GetType gives the concrete subclass, so the name matches the one FSM.EnterState<T>
            // looks up.
            Name = GetType().ToString();
        }

        public FSMStateBase(string _stateName)
        {
            Name = _stateName;
        }

        /// <summary>
        /// 状态名
        /// </summary>
        public string Name { get; set; }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        /// <summary>
        /// 帧更新
        /// </summary>
        public virtual void Update()
        {
        }

        /// <summary>析构
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
