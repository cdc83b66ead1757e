/*
 * Carries a view name, an optional data object and an optional completion Action, and the shorter
 * constructors set the missing fields to null. Dispose nulls all three fields, which drops the
 * references to the data and the callback.
 */
using System;

namespace SELBETO
{
    public class UIManagerData : IDisposable
    {
        public string UIViewName;
        public object UIData;
        public Action OnCompletedAction;

        public UIManagerData(string _uiViewName)
        {
            this.UIViewName = _uiViewName;
            this.UIData = null;
            this.OnCompletedAction = null;
        }

        public UIManagerData(string _uiViewName, object _data)
        {
            this.UIViewName = _uiViewName;
            this.UIData = _data;
            this.OnCompletedAction = null;
        }

        public UIManagerData(string _uiViewName, object _data, Action _action)
        {
            this.UIViewName = _uiViewName;
            this.UIData = _data;
            this.OnCompletedAction = _action;
        }

        public void Dispose()
        {
            UIViewName = null;
            UIData = null;
            OnCompletedAction = null;
        }
    }
}
