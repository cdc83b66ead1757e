namespace SELBETO
{
    /// <summary>
    /// 协同管理
    /// </summary>
    public class CoroutineManager : MonoSingleton<CoroutineManager>
    {

       
    }
}
