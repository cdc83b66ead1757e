namespace SELBETO
{
    /// <summary>
    /// VR/AR 切换接口
    /// </summary>
    public interface IVRARSetup
    {
        void SetVRAR(RUNMODEL _run);

        void Quit();
    }
}
