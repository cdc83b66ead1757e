/*
 * Base MonoBehaviour for flow nodes, implementing IBaseNode. Tick drives a fixed lifecycle:
 * OnEnter once, OnRun on every tick, and OnExit once when OnRun returns anything other than
 * Executing; three flags record which stages have run. OnReset and OnStop clear those flags so the
 * next Tick starts over. The GameObject name is rewritten to show the current stage. Scene and
 * class objects are looked up through the NodeManager singleton.
 */
using System;
using UnityEngine;


namespace SELBETO.Flow
{
    /// <summary>
    /// 黑板节点（抽象类）
    /// <para> MonoBehaviour实现 </para>
    /// </summary>
    public class MonoBaseNode : MonoBehaviour, IBaseNode, IDisposable
    {
        /// <summary>
        /// Serialized but hidden, so the ID is saved with the scene without appearing in the
        /// Inspector.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        string mID;

        protected string mNodeName;
        /// <summary>
        /// 最初名字
        /// </summary>
        protected string mInitName;

        /// <summary>
        /// Tick
        /// </summary>
        protected bool isOnEnter = false, isOnExit = false, isOnRun = false;
        /// <summary>
        /// 逻辑节点运行状态
        /// </summary>
        public NodeState nodeState = NodeState.None;

        #region 接口

        public string ID
        {
            get { return mID; }
            set { mID = value; }
        }

        public string NodeName
        {
            // The getter reads the live GameObject name, while the setter only stores mNodeName,
            // so setting NodeName does not rename the object and reading it after a tick returns a
            // name with a stage suffix.
            get { return gameObject.name; }
            set { mNodeName = value; }
        }

        public NodeState NodeState
        {
			get { return nodeState; }
		}
		
        public NodeState GetNodeState()
        {
            return nodeState;
        }

        #endregion

        protected virtual void Awake()
        {
            SetNodeName();
        }

        protected void SetNodeName()
        {
            // Runs in Awake before any Tick adds a suffix, so both fields hold the bare object
            // name.
            mInitName = mNodeName = NodeName;
        }

        public virtual NodeState Tick()
        {
            //1.OnEnter+OnRun
            if (!isOnEnter)
            {
                isOnEnter = true;//只执行一次
                // Set before OnEnter so that a subclass OnEnter can overwrite it, for example with
                // Success.
                nodeState = NodeState.Executing;
                OnEnter();
                gameObject.name = mNodeName + "(OnEnter)";
            }

            if (!isOnRun)
            {
                isOnRun = true;
                gameObject.name = mNodeName + "(OnRunning...)";
            }

            // Runs on the first tick as well, right after OnEnter, and its result replaces
            // nodeState every time.
            nodeState = OnRun();//在工作


            //2.OnExit
            if (nodeState != NodeState.Executing && !isOnExit)
            {
                // A Success on the third tick calls OnExit once; later ticks still call OnRun but
                // skip OnExit because isOnExit stays true.
                OnExit();
                isOnExit = true;
                gameObject.name = mNodeName + "(OnExit)";
            }

            return nodeState;
        }

    
        /// <summary>
        /// 节点开始执行前
        /// </summary>
        public virtual void OnEnter() { }

        /// <summary>
        /// 节点工作中，直到返回Success或Failure
        /// </summary>
        /// <returns></returns>
        public virtual NodeState OnRun()
        {
            return NodeState.Success;
        }

        /// <summary>
        /// 节点执行完成后
        /// </summary>
        public virtual void OnExit() { }

        /// <summary>
        /// 被中断后的重置
        /// </summary>
        public virtual void OnReset()
        {
            isOnExit = isOnRun = isOnEnter = false;
            nodeState = NodeState.None;
            // OnReset restores the original name, while OnStop below leaves an (OnExit) suffix.
            gameObject.name = mInitName;
        }

        /// <summary>
        /// 继续执行
        /// 行为树重新指向停止节点，重新指向
        /// </summary>
        public virtual void OnStop()
        {
            isOnExit = isOnRun = isOnEnter = false;
            gameObject.name = mNodeName + "(OnExit)";
            nodeState = NodeState.None;
        }

        /// <summary>
        /// 获取场景对象，需要提前在Manager中添加该对象
        /// <para> 检索效率会比FindWith快很多 </para>
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public GameObject GetSceneObject(string _id)
        {
            return MonoSingleton<NodeManager>.Instance.GetSceneObject<GameObject>(_id);
        }

        /// <summary>
        /// 获取设定的任何对象
        /// <para> 该对象可以是一个类，也可以是一个object，或者任何对象 </para>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_id"></param>
        /// <returns></returns>
        public T GetClassObject<T>(string _id) where T : class
        {
            return MonoSingleton<NodeManager>.Instance.GetClassObject<T>(_id);
        }

        public virtual void Dispose()
        {
            // Destroys only this component, not its GameObject.
            Destroy(this);
        }
	}

}
