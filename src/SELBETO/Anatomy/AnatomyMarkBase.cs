/*
 * Base for hotspot marks: it keeps the parent transform and the hotspot data and exposes hotspot
 * fields read-only. Its virtual lifecycle hooks only toggle State or do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO.Anatomy
{
    public class AnatomyMarkBase : System.IDisposable
    {
        protected Transform Root;
        protected HotPointInfo hotPointInfos;

        public AnatomyMarkBase(Transform root,HotPointInfo hotPointInfos)
        {
            Root = root;
            this.hotPointInfos = hotPointInfos;
        }
        
        /// <summary>
        /// Reads Root.name, so it throws once Dispose has set Root to null.
        /// </summary>
        public string RootID
        {
            get
            {
                return Root.name ;
            }
        }
        
        
        public string hotID
        {
            get
            {
                return hotPointInfos.Id;
            }
        }
        
        public string Style
        {
            get { return hotPointInfos.Style; }
        }

        public string Type
        {
            get { return hotPointInfos.Type; }
        }

        public bool State
        {
            get;
            set;
        }


        public virtual void Show()
        {
            State = true;
        }

        public virtual void Hide()
        {
            State = false;
        }

        public virtual void OnUpdate()
        {
        }

        /// <summary>
        /// Only drops references; AnatomyCircleMark calls this first and then destroys its own
        /// objects.
        /// </summary>
        public virtual void Dispose()
        {
            Root = null;
            hotPointInfos = null;
        }

        public virtual void OnCreate()
        {
            
        }
    }
}
