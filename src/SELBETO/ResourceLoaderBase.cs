/*
 * Abstract singleton base that makes each loader supply both a coroutine initializer and a direct
 * one.
 */
namespace SELBETO
{
    using System.Collections;

    public abstract class ResourceLoaderBase<U> : MonoSingleton<U> where U : MonoSingleton<U>
    {
        public abstract IEnumerator IEInitialize();

        public abstract void Initial();

        public override void OnCreate()
        {
            base.OnCreate();
        }
    }
}
