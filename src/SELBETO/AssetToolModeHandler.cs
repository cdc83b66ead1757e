namespace SELBETO
{
    /// <summary>
    /// 资源工具模式的处理对象：资源工具场景把它作为消息发出
    /// </summary>
    public class AssetToolModeHandler : MonoSingleton<AssetToolModeHandler>
    {
    }
}
