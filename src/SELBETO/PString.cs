/*
 * Wraps a StringBuilder as a mutable string. Add, Insert and Replace edit the buffer and return
 * the same instance, so they can be chained. Setting Value swaps in a fresh builder holding the
 * given text.
 */
using System;
using System.Text;

namespace SELBETO
{
    public class PString : IDisposable
    {
        private StringBuilder sb;

        public PString()
        {
            sb = new StringBuilder();
        }

        public PString(string _str)
        {
            sb = new StringBuilder(_str);
        }

        public string Value { get { return sb.ToString(); } set { sb = new StringBuilder(value); } }

        public override string ToString()
        {
            return sb.ToString();
        }

        /// <summary>
        /// 判断指定字符串是否为空
        /// </summary>
        public bool IsNullOrEmpty(PString _value)
        {
            // Checks the argument rather than this instance; a null argument throws
            // NullReferenceException.
            return string.IsNullOrEmpty(_value.Value);
        }

        /// <summary>
        /// 在当前字符串结尾添加并连接指定字符串
        /// </summary>
        public PString Add(string _str)
        {
            sb.Append(_str);
            return this;
        }

        /// <summary>
        /// 在该实例中的指定位置插入一个字符串
        /// </summary>
        /// <param name="_index"></param>
        /// <param name="_value"></param>
        /// <returns></returns>
        public PString Insert(int _index,string _value)
        {
            sb.Insert(_index, _value);

            return this;
        }

        /// <summary>
        /// 将此 StringBuilder 之内的所有 oldValue 字符串替换为 newValue
        /// </summary>
        /// <param name="_old"></param>
        /// <param name="_new"></param>
        public PString Replace(string _old,string _new)
        {
            sb.Replace(_old, _new);
            return this;
        }

        public void Dispose()
        {
            // After Dispose the builder is null, so reading Value, ToString and the edit methods
            // throw NullReferenceException until Value is set again.
            sb = null;
        }
    }
}
