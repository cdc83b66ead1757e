/*
 * Base for controllers that subscribe a set of event codes with one ManageBase-derived module
 * manager and then receive those codes through Excute. A subclass lists its codes in OnInit via
 * Bind and names its manager through GetInstance. UnBind undoes the registration, and
 * DispatchManagerCenter sends events out through ManagerCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using Loxodon.Framework.Contexts;

namespace SELBETO
{
    ///<summary>继承该类,所有接受事件参数应该使用AreaCode,管理属于哪个事件管理器
    ///所有的数据推送都该是ManagerCenter.Dispatch
    ///</summary>
    public abstract class ControlBase<T> : MonoBehaviour, IModuleBase where T : ManageBase
    {
        ///<summary>当前控制器对应的ApplicationContext</summary>
        protected ApplicationContext appContext;
        ///<summary>初始化</summary>
        public abstract void OnInit();
        ///<summary>获取实例</summary>
        protected abstract T GetInstance();
        ///<summary>执行事件</summary>
        public abstract void Excute(
            string areaCode,
            object Message = null
        );

        /// <summary>
        /// Holds every code passed to Bind since the last UnBind, which UnBind uses to know what to
        /// remove.
        /// </summary>
        private List<string> eventList = new List<string>();

        protected void Bind(params string[] _eventCodes)
        {
            eventList.AddRange(_eventCodes);
            // The whole accumulated list is registered on each call, so earlier codes are
            // registered again; the manager skips a module already listed under a code.
            GetInstance().RegistEvent(eventList.ToArray(), this);
        }

        protected void UnBind()
        {
            // Removal has to happen before Clear, because the list itself names the codes to drop.
            GetInstance().RemoveEvent(eventList.ToArray(), this);
            eventList.Clear();
        }

        public void DispatchManagerCenter(int areaCode, string eventCode, object message)
        {
            // Sends to whichever area areaCode names, not necessarily to this controller's own
            // manager.
            ManagerCenter.Dispatch(areaCode, eventCode, message);
        }
    }
}
