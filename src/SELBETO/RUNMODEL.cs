namespace SELBETO
{
    /// <summary>
    /// 运行模式
    /// </summary>
    public enum RUNMODEL
    {
        NULL,
        AR,
        VR
    }
}
