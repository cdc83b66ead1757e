/*
 * MonoSingletonCreator reads this attribute through GetCustomAttributes, including inherited ones;
 * the path is fixed at construction and can only be read afterwards.
 */
using System;

namespace SELBETO
{
    /// <summary>
    /// Mono单例所在的GameObject路径，如 "[控制器]/UIControlManager"，不存在的节点会被创建
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MonoSingletonPath : Attribute
    {
        private string mPathInHierarchy;

        public MonoSingletonPath(string pathInHierarchy)
        {
            mPathInHierarchy = pathInHierarchy;
        }

        public string PathInHierarchy
        {
            get { return mPathInHierarchy; }
        }
    }
}
