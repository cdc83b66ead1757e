using System;

namespace SELBETO
{
    /// <summary>
    /// 对象工厂接口
    /// </summary>
    public interface IObjectFactory
    {
        /// <summary>
        /// 创建对象
        /// </summary>
        object CreateObject(Type _type, params object[] _params);

        /// <summary>
        /// 把已有对象交给工厂
        /// </summary>
        object CreateObject(object _target);

        /// <summary>
        /// 取得对象
        /// </summary>
        object GetObject(Type _type);

        /// <summary>
        /// 回收对象
        /// </summary>
        void ReleaseObject(object _obj);

        /// <summary>
        /// 清空工厂
        /// </summary>
        void Clear();
    }
}
