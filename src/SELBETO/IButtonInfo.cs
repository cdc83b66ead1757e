namespace SELBETO
{
    /// <summary>
    /// 按钮信息接口: what UIUtil.CreateButtonList needs to make one button.
    /// </summary>
    public interface IButtonInfo
    {
        string GetID();

        string GetName();

        bool GetEnable();
    }
}
