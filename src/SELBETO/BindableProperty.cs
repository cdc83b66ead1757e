/*
 * Wraps a value of type T and calls OnValueChanged with the old and new value after each real
 * change.
 */
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 可绑定属性：值改变时通知监听者（旧值，新值）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class BindableProperty<T>
    {
        /// <summary>
        /// 值改变回调
        /// </summary>
        public delegate void ValueChangedHandler(T oldValue, T newValue);

        /// <summary>
        /// 值改变事件
        /// </summary>
        public ValueChangedHandler OnValueChanged;

        /// <summary>
        /// Starts as default(T), so assigning default(T) first fires nothing.
        /// </summary>
        private T _value;

        /// <summary>
        /// 属性值；赋相同的值不触发改变
        /// </summary>
        public T Value
        {
            get { return _value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                // Saved before overwriting, so setting 7 over 3 passes (3, 7).
                T oldValue = _value;
                _value = value;
                if (OnValueChanged != null)
                {
                    OnValueChanged(oldValue, _value);
                }
            }
        }
    }
}
