/*
 * Static registry holding one view model per type, with helpers that attach or detach change
 * handlers on a registered view model's BindableProperty fields by name. Add stores an instance
 * only if the type has none yet, and Get returns it or null. Bind and UnBind first fetch the
 * instance through Get, so a type must be added before handlers can be bound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

namespace SELBETO
{
    public class ViewModelBinder
    {

        /// <summary>
        /// Shared by the whole process; entries stay until Remove is called.
        /// </summary>
        private static Dictionary<Type, IViewModel> dicViewModel = new Dictionary<Type, IViewModel>();

        public static T Add<T>() where T : class, IViewModel, new()
        {
            Type t = typeof(T);
            if (!dicViewModel.ContainsKey(t))
            {
                dicViewModel.Add(t, new T());
            }
            return dicViewModel[t] as T;
        }

        /// <summary>
        /// When T is already registered, the stored instance is kept but the argument is still
        /// returned, so the caller may hold an object that Get&lt;T&gt;() will not return.
        /// </summary>
        public static T Add<T>(IViewModel instance) where T : class, IViewModel
        {
            Type t = typeof(T);
            if (!dicViewModel.ContainsKey(t))
            {
                dicViewModel.Add(t, instance);
            }
            return instance as T;
        }

        public static void Remove<T>() where T : IViewModel
        {
            Type t = typeof(T);
            if (dicViewModel.ContainsKey(t))
            {
                dicViewModel.Remove(t);
            }
        }

        public static T Get<T>() where T : class, IViewModel
        {
            Type t = typeof(T);
            if (dicViewModel.ContainsKey(t))
            {
                return dicViewModel[t] as T;
            }
            else
            {
                return null;
            }

        }
        public static void Bind<T, U>(string name, BindableProperty<U>.ValueChangedHandler valueChangedHandler)
            where T : class, IViewModel
        {
            var app = Get<T>();
            if (app == null)
            {
                Debug.LogWarningFormat("没有初始化此类{0}", typeof(T));
                return;
            }
            // The field is looked up on T, not on the stored object's runtime type, so a field
            // declared only on a subclass registered under T is not found.
            FieldInfo fieldInfo = typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var value = GetPropertyValue<U>(name, app, fieldInfo);
            if (value != null)
            {
                value.OnValueChanged += valueChangedHandler;
            }
            else
            {
                Debug.LogError(string.Format("{0}:{1} ,value为null", value, name));
            }
        }

        public static void UnBind<T, U>(string name, BindableProperty<U>.ValueChangedHandler valueChangedHandler)
            where T : class, IViewModel
        {  
            var app = Get<T>();
            if (app == null)
            {
                Debug.LogWarningFormat("没有初始化此类{0}", typeof(T));
                return;
            }
            FieldInfo fieldInfo = typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var value = GetPropertyValue<U>(name, app, fieldInfo);
            if (value != null)
            {
                value.OnValueChanged -= valueChangedHandler;
            }
            else
            {
                Debug.LogError(string.Format("{0}:{1} ,value为null", value, name));
            }
        }

        private static BindableProperty<U> GetPropertyValue<U>(string name, IViewModel viewModel, FieldInfo fieldInfo)
        {
            var value = fieldInfo.GetValue(viewModel) as BindableProperty<U>;
            // A field value that is not a BindableProperty<U> is only logged, and Bind then logs
            // again with a null value.
            if (value == null)
            {
                Debug.LogError(string.Format("{0} {1} ,是一个ViewModel的值", viewModel, name));
            }
            return value;
        }
    }
}
