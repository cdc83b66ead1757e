namespace SELBETO.Anatomy
{
    /// <summary>
    /// 菜单按钮消息接口: hands a menu button's data on to the host.
    /// </summary>
    public interface IMenuListMsg
    {
        bool MenuBtnMsg(object _data);
    }
}
