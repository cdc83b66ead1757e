/*
 * View base that binds to a ViewModelBase subclass. Setting BindingContext gives the model to the
 * PropertyBinder and stores it in a BindableProperty. That property's change event unbinds the old
 * model and binds the new one. Dispose runs the base cleanup, disposes the model, clears the
 * context and drops the change handler.
 */
using UnityEngine;

namespace SELBETO.UI
{
    /// <summary>
    /// ViewModel视图基类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class VMUIViewBase<T> : UIViewBase where T : ViewModelBase
    {
        /// <summary>
        /// 属性绑定器
        /// </summary>
        protected readonly PropertyBinder<T> Binder = new PropertyBinder<T>();

        /// <summary>
        /// 视图模型属性
        /// </summary>
        public readonly BindableProperty<T> ViewModelProperty = new BindableProperty<T>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public VMUIViewBase()
        {
            ViewModelProperty.OnValueChanged += OnBindingContextChanged;
        }

        /// <summary>
        /// 绑定上下文
        /// </summary>
        public T BindingContext
        {
            get { return ViewModelProperty.Value; }
            set
            {
                // The binder gets the model before Value changes, so it already holds the new
                // model when the change event fires.
                Binder.ViewModel = value;
                ViewModelProperty.Value = value;
            }
        }


        /// <summary>
        /// 上下文改变时执行
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        public virtual void OnBindingContextChanged(T oldValue, T newValue)
        {
            Binder.Unbind(oldValue);
            Binder.Bind(newValue);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Requires a context to have been set. The change handler is still attached at the
            // next line, so clearing the context unbinds the old model before the handler is
            // removed.
            BindingContext.Dispose();
            BindingContext = null;
            ViewModelProperty.OnValueChanged = null;
        }
    }
}
