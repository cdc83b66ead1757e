/*
 * Binds only NodeView.EXECUTE with NodeModuleManager and turns each EXECUTE message into a
 * NodeManager.Dispatch call with a name and an optional payload. Binding starts from
 * NodeModuleManager's singleton hooks, because this class's own OnSingletonInit and OnCreate are
 * empty. On disable it unbinds before disposing the singleton.
 */
using UnityEngine;
namespace SELBETO
{
    [MonoSingletonPath("[控制器]/NodeControllor")]
    public class NodeControllor : ControlBase<NodeModuleManager>, ISingleton
    {
        public static NodeControllor Instance
        {
            get
            {
                return MonoSingletonProperty<NodeControllor>.Instance;
            }
        }

        public new void Dispose()
        {
            MonoSingletonProperty<NodeControllor>.Dispose();
        }

        public void OnSingletonInit()
        { }

        /// <summary>
        /// UnBind needs the module manager and the bound code list, so it runs before Dispose.
        /// </summary>
        private void OnDisable()
        {
            UnBind();
            Dispose();
        }

        public override void OnInit()
        {
            Bind(
                NodeView.EXECUTE
                );
        }


        protected override NodeModuleManager GetInstance()
        {
            return NodeModuleManager.Instance;
        }

        /// <summary>
        /// In the EXECUTE case, a message of any other type is dropped without a warning. The
        /// message must not be null, since it is logged and its type is read.
        /// </summary>
        public override void Excute(string eventCode, object message)
        {
            switch (eventCode)
            {
                case NodeView.EXECUTE:
                    Debug.Log($"{message}---{message.ToString()}");
                    // Three shapes reduce to a name and a payload. A string or MessageData<object>
                    // gives a name with a null payload, while MessageData<object, object> gives
                    // Arg1.ToString() and Arg2. For example, TestNode's string message becomes
                    // Dispatch(thatString, null).
                    if (message.GetType() == typeof(string))
                    {
                        NodeManager.Instance.Dispatch(message.ToString(), null);
                    }
                    else if (message.GetType() == typeof(MessageData<object>))
                    {
                        var messageData = message as MessageData<object>;
                        NodeManager.Instance.Dispatch(messageData.Arg1.ToString(), null);
                    }
                    else if (message.GetType() == typeof(MessageData<object, object>))
                    {
                        var messageData = message as MessageData<object, object>;
                        NodeManager.Instance.Dispatch(messageData.Arg1.ToString(), messageData.Arg2);
                    }
                    break;
                default:
                    break;
            }
        }

        public void OnCreate()
        {
        }

    }
}
