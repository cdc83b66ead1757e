namespace SELBETO
{
    /// <summary>
    /// 每帧刷新回调
    /// </summary>
    public delegate void Updatedelegate();
}
