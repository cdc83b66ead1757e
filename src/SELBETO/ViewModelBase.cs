/*
 * Base view model that finds BindableProperty fields on the runtime type by name, using
 * reflection, and adds or removes change handlers on them. It logs an error instead of throwing
 * when a field holds something else.
 */
using UnityEngine;
using System.Reflection;

namespace SELBETO
{
    public class ViewModelBase : IViewModel
    {
        public ViewModelBase()
        {
            // OnInitial runs inside the base constructor, so an override sees the derived class's
            // field initializers but nothing its own constructor body sets.
            OnInitial();
        }

        public virtual void OnInitial()
        { }

        

        public virtual void Dispose()
        { }

        public void Bind<T>(string name, BindableProperty<T>.ValueChangedHandler valueChangedHandler)
        {
            var value = GetPropertyValue<T>(name);
            if (value != null)
            {
                value.OnValueChanged += valueChangedHandler;
            }
            else
            {
                Debug.LogError(string.Format("{0}:{1} ,value为null", value, name));
            }
        }
        public void UnBind<T>(string name, BindableProperty<T>.ValueChangedHandler valueChangedHandler)
        {
            var value = GetPropertyValue<T>(name);
            if (value != null)
            {
                value.OnValueChanged -= valueChangedHandler;
            }
            else
            {
                Debug.LogError(string.Format("{0}:{1} ,value为null", value, name));
            }
        }
        public BindableProperty<U> GetPropertyValue<U>(string name)
        {
            // The name must match a field of the runtime type; otherwise fieldInfo is null.
            var fieldInfo = GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            var value = fieldInfo.GetValue(this) as BindableProperty<U>;
            if (value == null)
            {
                Debug.LogError(string.Format("{0} {1} ,是一个ViewModel的值", this, name));
            }
            return value;
        }


    }
}
