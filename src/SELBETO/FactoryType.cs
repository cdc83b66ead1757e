/*
 * Object factory kinds numbered 0 to 3 in order, with Transient first.
 */
namespace SELBETO
{
    /// <summary>
    /// 对象工厂类型
    /// </summary>
    public enum FactoryType
    {
        Transient,
        Singleton,
        MonoSingleton,
        Pool
    }
}
