namespace SELBETO
{
    /// <summary>
    /// 遮罩场景命令
    /// </summary>
    public enum MaskSceneOrder
    {
        ShowWarning
    }
}
