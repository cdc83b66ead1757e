/*
 * Event registry that maps each event code to the modules registered for it and fans incoming
 * events out to them. Controllers join through RegistEvent, called from ControlBase.Bind, and
 * leave through RemoveEvent, called from ControlBase.UnBind. Excute calls Excute on each listed
 * module, in registration order, passing the same code and message. A code nobody registered only
 * produces a warning. Clear empties every list and the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
namespace SELBETO
{
    public abstract class ManageBase:MonoBehaviour, IModuleBase
    {
        //将事件和继承接受事件的接口存储到字典里，当需要时再从字典里取出
        private Dictionary<string, List<IModuleBase>> dict = new Dictionary<string, List<IModuleBase>>();
        /// <summary>
        /// A module registered under several codes receives only the code being dispatched, so its
        /// own switch picks the branch.
        /// </summary>
        public virtual void Excute(string eventCode, object Message = null)
        {
            if (!dict.ContainsKey(eventCode))
            {
                Debug.LogWarning("没有被注册:" + name + "---" + eventCode);
                return;
            }
            List<IModuleBase> tmp = dict[eventCode];
            // Indexes the live list, so a handler that adds or removes modules for this code
            // during the call changes what the loop visits.
            for (int i = 0; i < tmp.Count; i++)
            {
                tmp[i].Excute(eventCode, Message);
            }
        }

        /// <summary>根据事件添加执行事件模块</summary>
        public virtual void RegistEvent(string eventCode, IModuleBase moduleBase)
        {
            List<IModuleBase> list = null;

            // The first registration for a code creates its list. Later registrations add the
            // module only if it isn't already there, so registering twice has no extra effect.
            if (!dict.ContainsKey(eventCode))
            {
                list = new List<IModuleBase>();
                list.Add(moduleBase);
                dict.Add(eventCode, list);

            }
            else
            {
                list = dict[eventCode];

                if (!list.Contains(moduleBase))
                {
                    list.Add(moduleBase);
                }
            }

        }

        public virtual void RegistEvent(string[] eventCodes, IModuleBase moduleBase)
        {
            for (int i = 0; i < eventCodes.Length; i++)
            {
                this.RegistEvent(eventCodes[i], moduleBase);
            }
        }


        /// <summary>根据事件移除执行事件模块</summary>
        public virtual void RemoveEvent(string eventCode, IModuleBase moduleBase)
        {
            // Removing from an unknown code logs a warning and returns without changing anything.
            if (!dict.ContainsKey(eventCode))
            {
                Debug.LogWarning("没有被注册:" + name + "---" + eventCode);
                return;
            }
            List<IModuleBase> list = dict[eventCode];
            // A list with one entry is removed along with its key, so a later Excute for that code
            // logs the unregistered warning.
            if (list.Count == 1)
            {
                dict.Remove(eventCode);
                return;
            }
            // With two or more entries, only moduleBase is taken out, and the code stays
            // registered for the others.
            list.Remove(moduleBase);
        }

        public virtual void RemoveEvent(string[] eventCodes, IModuleBase moduleBase)
        {
            for (int i = 0; i < eventCodes.Length; i++)
            {
                this.RemoveEvent(eventCodes[i], moduleBase);
            }
        }
        public virtual void Clear()
        {
            // Empties every list and then removes all codes. After this, each Excute logs the
            // unregistered warning until modules register again.
            var it = dict.GetEnumerator();
            while (it.MoveNext())
            {
                var item = it.Current;
                item.Value.Clear();
            }
            dict.Clear();
        }


    }
}
