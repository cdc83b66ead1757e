/*
 * Receives camera event codes from CameraModuleManager and turns each one into a call on
 * CameraManage.Instance. The exact runtime type of the message decides which arguments reach that
 * call. OnInit registers ten codes through Bind, and the module manager's Excute then calls back
 * into Excute here with the code and its payload. A target may arrive as a GameObject or as a
 * string that SceneObjctManager resolves. OnDisable unregisters before it disposes the singleton,
 * so the module manager drops this controller from its lists first.
 */
using System;
using UnityEngine;
namespace SELBETO
{
    [MonoSingletonPath("[控制器]/CameraControlManager")]
    public class CameraControlManager : ControlBase<CameraModuleManager>, ISingleton
    {
        public static CameraControlManager Instance
        {
            get
            {
                return MonoSingletonProperty<CameraControlManager>.Instance;
            }
        }

        public new void Dispose()
        {
            MonoSingletonProperty<CameraControlManager>.Dispose();
        }

        /// <summary>
        /// Both singleton hooks run OnInit. Bind appends the codes again on each call, but the
        /// module manager keeps at most one entry for this controller under any code.
        /// </summary>
        public void OnSingletonInit()
        {
            OnInit();
        }

        public void OnCreate()
        {
            OnInit();
        }

        /// <summary>
        /// UnBind runs before Dispose because it needs GetInstance() and the bound code list to
        /// take this controller out of the module manager's lists.
        /// </summary>
        private void OnDisable()
        {
            UnBind();
            Dispose();
        }

        public override void OnInit()
        {
            Bind(
                CameraView.MOVETO,
                CameraView.ACTIVECAM,
                CameraView.SWITCHTO,
                CameraView.INIT,
                CameraView.LOCK,
                CameraView.UNLOCK,
                CameraView.INITCAMDATA,
                CameraView.EXECUTE,
                CameraView.CLEAR,
                CameraView.CAMLIGHT
                );
        }


        protected override CameraModuleManager GetInstance()
        {
            return CameraModuleManager.Instance;
        }

        /// <summary>
        /// Every branch compares exact runtime types with ==, so a subclass of an expected type
        /// falls to the warning branch. The message must not be null in any case that inspects it,
        /// since GetType is called on it.
        /// </summary>
        public override void Excute(string eventCode, object message)
        {
            switch (eventCode)
            {
                //移动相机
                case CameraView.MOVETO:
                    // In the MessageData<object, Action> shape, Arg1 names the target and Arg2
                    // goes to MoveToTarget with it. For example, a string Arg1 "Door" is looked up
                    // by name through SceneObjctManager.
                    if (message.GetType() == typeof(MessageData<object,Action>))
                    {
                        MessageData<object, Action> messageData = message as MessageData<object, Action>;
                        GameObject go=null;
                        // An Arg1 that is neither a GameObject nor a string leaves go null, and
                        // that null is still passed on.
                        if(messageData.Arg1.GetType()== typeof(GameObject))
                        {
                            go = messageData.Arg1 as GameObject;
                        }
                        else if (messageData.Arg1.GetType() == typeof(string))
                        {
                            go = SceneObjctManager.Instance.GetObject(messageData.Arg1.ToString());
                        }
                        CameraManage.Instance.MoveToTarget(go,messageData.Arg2);
                    }
                    else if (message.GetType() == typeof(MessageData<object>))
                    {
                        MessageData<object> messageData = message as MessageData<object>;
                        GameObject go = null;
                        if (messageData.Arg1.GetType() == typeof(GameObject))
                        {
                            go = messageData.Arg1 as GameObject;
                        }
                        else if (messageData.Arg1.GetType() == typeof(string))
                        {
                            go = SceneObjctManager.Instance.GetObject(messageData.Arg1.ToString());
                        }
                        CameraManage.Instance.MoveToTarget(go);
                    }
                    else if (message.GetType() == typeof(GameObject))
                    {
                        GameObject go = message as GameObject;
                        CameraManage.Instance.MoveToTarget(go);
                    }
                    else
                    {
                        Debug.LogWarning("输出的不是Camera Or GameObject");
                    }
                    break;
                //切换相机
                case CameraView.ACTIVECAM:
                    // Only a string is accepted, and it is passed unchanged to ActiveCamera.
                    if (message.GetType() == typeof(string))
                    {
                        CameraManage.Instance.ActiveCamera(message.ToString());
                    }else
                        Debug.LogWarning("输出的不是Camera string");
                    break;
                //切换到目标
                case CameraView.SWITCHTO:
                    // SetToTarget takes no callback, unlike MOVETO. In the MessageData<object,
                    // Action> shape, the Action is invoked here right after SetToTarget returns
                    // and is skipped when null.
                    if (message.GetType() == typeof(GameObject))
                    {
                        GameObject go = message as GameObject;
                        CameraManage.Instance.SetToTarget(go);
                    }
                    else if (message.GetType() == typeof(MessageData<object, Action>))
                    {
                        MessageData<object,Action> m = message as MessageData<object, Action>;
                        GameObject go=null;
                        if(m.Arg1.GetType() == typeof(GameObject)){
                            go = m.Arg1 as GameObject;
                        }else if(m.Arg1.GetType() == typeof(string)){
                            go = SceneObjctManager.Instance.GetObject(m.Arg1.ToString());
                        }
                        CameraManage.Instance.SetToTarget(go);
                        m.Arg2?.Invoke();
                    }
                    else if (message.GetType() == typeof(CameraBasicData))
                    {
                        CameraManage.Instance.SetCameraData(message as CameraBasicData);
                    }
                    else
                    {
                        Debug.LogWarning("输出的不是Camera  GameObject Or CameraBasicData");
                    }
                    break;
                //初始化视图
                case CameraView.INIT:
                    if (message.GetType() == typeof(bool))
                    {
                        // Only a boxed bool reaches this line, and comparing it with true yields
                        // that same bool.
                        CameraManage.Instance.SetCurrentEnableControl((bool)message == true);
                    }
                    else
                        Debug.LogWarning("输出的不是bool");
                    break;
                //初始化视图
                case CameraView.INITCAMDATA:
                    // Logs the payload, then picks the InitCameraData overload by type. A string
                    // goes to the string overload; anything else, including MessageData shapes,
                    // goes to the object overload.
                    Debug.Log("INITCAMDATA_1_________"+message);
                    if (message.GetType() == typeof(string))
                    {
                        CameraManage.Instance.InitCameraData(message.ToString());
                    }
                    else
                    {
                        CameraManage.Instance.InitCameraData(message);
                    }
                    break;
                //添加事件管理
                case CameraView.EXECUTE:
                    // A bare string is run as is. MessageData<object, object> supplies a name in
                    // Arg1 (via ToString) and a payload in Arg2.
                    if (message.GetType() == typeof(string))
                    {
                        CameraManage.Instance.ExcuteMessage(message.ToString());
                    }
                    else if (message.GetType() == typeof(MessageData<object, object>))
                    {
                        var @messageData=message as MessageData<object, object>;
                        CameraManage.Instance.ExcuteMessage(messageData.Arg1.ToString(), messageData.Arg2);
                    }
                    else
                        Debug.LogWarning("输出的不是Camera string");
                    break;
                //锁定视图
                case CameraView.LOCK:
                    // LOCK, UNLOCK and CLEAR ignore the message, so null is accepted for these
                    // three codes.
                    CameraManage.Instance.Lock();
                    break;
                //解锁视图
                case CameraView.UNLOCK:
                    CameraManage.Instance.UnLock();
                    break;
                //清理视图
                case CameraView.CLEAR:
                    CameraManage.Instance.Clear();
                    break;
                case CameraView.CAMLIGHT:
                    // Expects a boxed bool, which is unboxed and forwarded to SwitchCameraLight.
                    if (message.GetType() == typeof(bool))
                    {
                        var @flag = (bool)message;
                        CameraManage.Instance.SwitchCameraLight(flag);
                    }
                    else
                        Debug.LogWarning("输出的不是Camera CAMLIGHT");
                    break;
            }
        }

        /// <summary>
        /// Reads CurrentCamera from CameraManage rather than from any state kept in this
        /// controller.
        /// </summary>
        public Camera GetMainCamera()
        {
            return CameraManage.Instance.CurrentCamera;
        }
    }
}
