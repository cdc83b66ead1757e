/*
 * Collects, per field name of view model type T, a pair of actions that attach and detach a
 * handler on that field's BindableProperty<U>. Bind and Unbind replay all attach or detach actions
 * against a given view model, so one binder can serve several instances. AddListener also attaches
 * at once to the instance held in ViewModel.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SELBETO
{
    public class PropertyBinder<T> where T : ViewModelBase
    {
        private T mViewModel;
        public T ViewModel
        {
            get
            {
                return mViewModel;
            }
            set
            {
                mViewModel = value;
            }
        }
        private delegate void BindHandler(T viewmodel);
        private delegate void UnBindHandler(T viewmodel);
        private readonly List<BindHandler> binders = new List<BindHandler>();
        private readonly List<UnBindHandler> unbinders = new List<UnBindHandler>();

        /// <summary>
        /// Looks up public or non-public instance fields. ViewModel must be set first, because the
        /// attach step runs immediately against it, and reading an instance field of a null object
        /// throws.
        /// </summary>
        public void AddListener<U>(string name, BindableProperty<U>.ValueChangedHandler valueChangedHandler)
        {
            var fieldInfo = typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (fieldInfo == null)
            {
                throw new Exception($"{typeof(T).Name}:{name} ,value为null");
            }
            BindHandler binder = delegate (T _viewModel)
            {
                var value = GetPropertyValue<U>(name, _viewModel, fieldInfo);
                if (value != null)
                {
                    value.OnValueChanged += valueChangedHandler;
                }
                else
                {
                    throw new Exception($"{value}:{name} ,value为null");
                }
            };
            //如果需要为单个对象绑定，需要首先调用初始绑定
            binder(mViewModel);
            UnBindHandler unbinder = delegate (T _viewModel)
            {
                var value = GetPropertyValue<U>(name, _viewModel, fieldInfo);
                if (value != null)
                {
                    value.OnValueChanged -= valueChangedHandler;
                }
                else
                {
                    throw new Exception($"{value}:{name} ,value为null");
                }
            };
            // Stored even though it was already applied, so a later Bind(ViewModel) on the same
            // instance attaches the handler a second time.
            binders.Add(binder);
            unbinders.Add(unbinder);
        }
        /// <summary>
        /// Unlike AddListener, this finds only public fields and attaches nothing until Bind is
        /// called.
        /// </summary>
        public void Add<U>(string name, BindableProperty<U>.ValueChangedHandler valueChangedHandler)
        {
            var fieldInfo = typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (fieldInfo == null)
            {
                throw new Exception($"{typeof(T).Name}:{name} ,value为null");
            }
            BindHandler binder = delegate (T viewModel) {
                var value = GetPropertyValue<U>(name, viewModel, fieldInfo);
                if (value != null)
                {
                    value.OnValueChanged += valueChangedHandler;
                }
            };
            UnBindHandler unbinder = delegate (T viewModel)
            {
                var value = GetPropertyValue<U>(name, viewModel, fieldInfo);
                if (value != null)
                {
                    value.OnValueChanged -= valueChangedHandler;
                }
            };
            binders.Add(binder);
            unbinders.Add(unbinder);
        }


        /// <summary>
        /// Throws when the field value is null or not a BindableProperty&lt;U&gt;, for example a
        /// BindableProperty&lt;int&gt; looked up with U as string.
        /// </summary>
        private BindableProperty<U> GetPropertyValue<U>(string name, T viewModel, FieldInfo fieldInfo)
        {
            var value = fieldInfo.GetValue(viewModel) as BindableProperty<U>;
            if (value == null)
            {
                throw new Exception($"{typeof(T).Name}:{name} ,不是一个ViewModel的值");
            }
            return value;
        }

        /// <summary>
        /// A null view model is skipped silently. Handlers are attached in the order they were
        /// added.
        /// </summary>
        public void Bind(T viewmodel)
        {
            if (viewmodel != null)
            {
                for (int i = 0; i < binders.Count; i += 1)
                {
                    binders[i](viewmodel);
                }
            }
        }

        public void Unbind(T viewmodel)
        {
            if (viewmodel != null)
            {
                for (int i = 0; i < unbinders.Count; i += 1)
                {
                    unbinders[i](viewmodel);
                }
            }
        }

    }
}
