/*
 * Receives UI event codes from UIModuleManager and translates each into a UIMgr.Instance call, for
 * 2D views and for their 3D counterparts. The message's exact runtime type selects how many
 * arguments reach UIMgr: a view name, an optional data object, an optional third value and an
 * optional completion Action. Slots that are absent are passed as null or left to UIMgr's shorter
 * overloads. Binding happens when UIModuleManager's singleton hooks call OnInit, because the hooks
 * here are empty. OnDisable unbinds and then disposes.
 */
using System;
using UnityEngine;
namespace SELBETO
{
    [MonoSingletonPath("[控制器]/UIControlManager")]
    public class UIControlManager : ControlBase<UIModuleManager>, ISingleton
    {

        /// <summary>
        /// Resolves the singleton through MonoSingletonProperty, the same helper the module
        /// managers use.
        /// </summary>
        public static UIControlManager Instance
        {
            get
            {
                return MonoSingletonProperty<UIControlManager>.Instance;
            }
        }

        public new void Dispose()
        {
            MonoSingletonProperty<UIControlManager>.Dispose();
        }

        public void OnSingletonInit()
        {
        }

        #region 实现IManager

        public void OnCreate()
        {
        }

        /// <summary>
        /// UnBind comes first, so UIModuleManager drops this controller while the code list is
        /// still filled.
        /// </summary>
        private void OnDisable()
        {
            UnBind();
            Dispose();
        }

        public override void OnInit()
        {
            // Ten codes are bound, each has a case in Excute, and this one controller receives all
            // of them.
            Bind(
                /*UI*/
                UIView.OPEN,
                UIView.CLOSE,
                UIView.UPDATE,
                UIView.RELEASE,
                UIView.INITDATA,
                UIView.UILAYER,
                UIView.OPEN3D,
                UIView.CLOSE3D,
                UIView.UPDATE3D,
                UIView.INITDATA3D
                );
        }

        /// <summary>
        /// Goes through UIModuleManager's Instace property, the accessor that class defines.
        /// </summary>
        protected override UIModuleManager GetInstance()
        {
            return UIModuleManager.Instace;
        }



        /// <summary>
        /// Type checks use exact equality, so the order of each else-if chain doesn't change which
        /// branch runs. The message must be non-null for every case except RELEASE, and UILAYER
        /// casts it without a check.
        /// </summary>
        public override void Excute(string eventCode, object message)
        {
            switch (eventCode)
            {
                case UIView.OPEN:
                    // Four-slot shape: Arg1 becomes the view name via ToString, Arg2 and Arg3 fill
                    // the data and third parameters, and Arg4 is the callback.
                    if (message.GetType() == typeof(MessageData<object, object, object, Action>))
                    {
                        var messageData = message as MessageData<object, object, object, Action>;
                        UIMgr.Instance.ShowUI(messageData.Arg1.ToString(), messageData.Arg2, messageData.Arg3, messageData.Arg4);
                    }
                    else if (message.GetType() == typeof(MessageData<object, object, Action>))
                    {
                        var messageData = message as MessageData<object, object, Action>;
                        UIMgr.Instance.ShowUI(messageData.Arg1.ToString(), messageData.Arg2, null, messageData.Arg3);
                    }
                    else if (message.GetType() == typeof(MessageData<object, object>))
                    {
                        var messageData = message as MessageData<object, object>;
                        UIMgr.Instance.ShowUI(messageData.Arg1.ToString(), messageData.Arg2);
                    }
                    else if (message.GetType() == typeof(MessageData<object, Action>))
                    {
                        var messageData = message as MessageData<object, Action>;
                        UIMgr.Instance.ShowUI(messageData.Arg1.ToString(), null, null, messageData.Arg2);
                    }
                    else if (message.GetType() == typeof(MessageData<object>))
                    {
                        var messageData = message as MessageData<object>;
                        UIMgr.Instance.ShowUI(messageData.Arg1.ToString());
                    }
                    else if (message.GetType() == typeof(string))
                    {
                        UIMgr.Instance.ShowUI(message.ToString());
                    }
                    else
                    {
                        Debug.LogWarning("UIView.OPEN :"+"输出的不是UIName string");
                    }
                    break;
                case UIView.CLOSE:
                    // Takes a view name, optionally with an Action that is handed to HideUI.
                    if (message.GetType() == typeof(MessageData<object, Action>))
                    {
                        var messageData = message as MessageData<object, Action>;
                        UIMgr.Instance.HideUI(messageData.Arg1.ToString(), messageData.Arg2);
                    }
                    else if (message.GetType() == typeof(MessageData<object>))
                    {
                        var messageData = message as MessageData<object>;
                        UIMgr.Instance.HideUI(messageData.Arg1.ToString());
                    }
                    else if (message.GetType() == typeof(string))
                    {
                        UIMgr.Instance.HideUI(message.ToString());
                    }
                    else
                        Debug.LogWarning("UIView.CLOSE : " + "输出的不是UIName string");
                    break;
                case UIView.UPDATE:
                    // Only MessageData<object, object> is accepted, with the view name in Arg1 and
                    // the update payload in Arg2.
                    if (message.GetType() == typeof(MessageData<object, object>))
                    {
                        var messageData = message as MessageData<object, object>;
                        UIMgr.Instance.UpdateUI(messageData.Arg1.ToString(), messageData.Arg2);
                    }
                    else
                        Debug.LogWarning("UIView.UPDATE : " + "输出的不是MessageData<object,object>");
                    break;
                case UIView.RELEASE:
                    // Ignores the message and clears UIMgr as a whole.
                    UIMgr.Instance.Clear();
                    break;
                //初始化2D
                case UIView.INITDATA:
                    // Accepts the string bare or wrapped in MessageData<object>, and either way
                    // passes it unchanged to Initialize.
                    if (message.GetType() == typeof(string))
                    {
                        UIMgr.Instance.Initialize(message.ToString());
                    }
                    else if (message.GetType() == typeof(MessageData<object>))
                    {
                        var messageData = message as MessageData<object>;
                        UIMgr.Instance.Initialize(messageData.Arg1.ToString());
                    }
                    else
                    {
                        Debug.LogWarning("UIView.INITDATA : " + "输出的不是MessageData<string>");
                    }
                    break;
                //UI显示层级设置
                case UIView.UILAYER:
                    // Unboxing cast with no type check. The message must hold a boxed
                    // UIMgr.UIModeType value; a null or a value of an unrelated type makes the
                    // cast throw.
                    UIMgr.Instance.SetUIMode((UIMgr.UIModeType)message);
                    break;
                //初始化3D
                case UIView.INITDATA3D:
                    // Same shapes as INITDATA, but calls Initialize3D.
                    if (message.GetType() == typeof(string))
                    {
                        UIMgr.Instance.Initialize3D(message.ToString());
                    }
                    else if (message.GetType() == typeof(MessageData<object>))
                    {
                        var messageData = message as MessageData<object>;
                        UIMgr.Instance.Initialize3D(messageData.Arg1.ToString());
                    }
                    else
                    {
                        Debug.LogWarning("UIView.INITDATA : " + "输出的不是MessageData<string>");
                    }
                    break;
                // Same argument mapping as OPEN, sent to Show3DUI.
                case UIView.OPEN3D:
                    if (message.GetType() == typeof(MessageData<object, object, object, Action>))
                    {
                        var messageData = message as MessageData<object, object, object, Action>;
                        UIMgr.Instance.Show3DUI(messageData.Arg1.ToString(), messageData.Arg2, messageData.Arg3, messageData.Arg4);
                    }
                    else if (message.GetType() == typeof(MessageData<object, object, Action>))
                    {
                        var messageData = message as MessageData<object, object, Action>;
                        UIMgr.Instance.Show3DUI(messageData.Arg1.ToString(), messageData.Arg2, null, messageData.Arg3);
                    }
                    else if (message.GetType() == typeof(MessageData<object, object>))
                    {
                        var messageData = message as MessageData<object, object>;
                        UIMgr.Instance.Show3DUI(messageData.Arg1.ToString(), messageData.Arg2);
                    }
                    else if (message.GetType() == typeof(MessageData<object, Action>))
                    {
                        var messageData = message as MessageData<object, Action>;
                        UIMgr.Instance.Show3DUI(messageData.Arg1.ToString(), null, null, messageData.Arg2);
                    }
                    else if (message.GetType() == typeof(MessageData<object>))
                    {
                        var messageData = message as MessageData<object>;
                        UIMgr.Instance.Show3DUI(messageData.Arg1.ToString());
                    }
                    else if (message.GetType() == typeof(string))
                    {
                        UIMgr.Instance.Show3DUI(message.ToString());
                    }
                    else
                    {
                        Debug.LogWarning("UIView.OPEN :" + "输出的不是UIName string");
                    }
                    break;
                case UIView.CLOSE3D:
                    // Same shapes as CLOSE, sent to Hide3DUI.
                    if (message.GetType() == typeof(MessageData<object, Action>))
                    {
                        var messageData = message as MessageData<object, Action>;
                        UIMgr.Instance.Hide3DUI(messageData.Arg1.ToString(), messageData.Arg2);
                    }
                    else if (message.GetType() == typeof(MessageData<object>))
                    {
                        var messageData = message as MessageData<object>;
                        UIMgr.Instance.Hide3DUI(messageData.Arg1.ToString());
                    }
                    else if (message.GetType() == typeof(string))
                    {
                        UIMgr.Instance.Hide3DUI(message.ToString());
                    }
                    else
                        Debug.LogWarning("UIView.CLOSE : " + "输出的不是UIName string");
                    break;
                case UIView.UPDATE3D:
                    // Same single shape as UPDATE, sent to Update3DUI.
                    if (message.GetType() == typeof(MessageData<object, object>))
                    {
                        var messageData = message as MessageData<object, object>;
                        UIMgr.Instance.Update3DUI(messageData.Arg1.ToString(), messageData.Arg2);
                    }
                    else
                        Debug.LogWarning("UIView.UPDATE : " + "输出的不是MessageData<object,object>");
                    break;
                // Only bound codes reach Excute, and any code without a case lands here and is
                // ignored.
                default:
                    break;
            }
        }
        #endregion
    }
}
