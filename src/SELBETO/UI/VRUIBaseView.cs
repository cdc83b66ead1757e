namespace SELBETO.UI
{
    /// <summary>
    /// 虚拟现實UI視圖基類
    /// </summary>
    public class VRUIBaseView : UIViewBase
    {

    }
}
