/*
 * Base for these windows: it sets the "UIWindow/" prefab path and takes file and resource services
 * from SimpleContext, which must already be registered.
 */
using SELBETO;
using SELBETO.UI;

/// <summary>
/// UI基类
/// </summary>
public class CommonUIBase : VRUIAnimBaseView
{
    protected IResLoad resLoad;
    protected IFileOperation fileOperation;
    public CommonUIBase()
    {
        UIPath = "UIWindow/";
        fileOperation = SimpleContext.Get<IFileOperation>();
        resLoad = SimpleContext.Get<IResLoad>();
    }
}
