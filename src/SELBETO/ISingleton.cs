/*
 * Marks a MonoBehaviour as usable with MonoSingletonProperty<T>, whose type constraint requires
 * this interface.
 */
namespace SELBETO
{
    /// <summary>
    /// 单例接口，由单例框架(MonoSingletonProperty)在创建实例后调用OnSingletonInit
    /// </summary>
    public interface ISingleton
    {
        void OnSingletonInit();
    }
}
