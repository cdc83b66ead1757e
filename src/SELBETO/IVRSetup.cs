namespace SELBETO
{
    /// <summary>
    /// VR 设置接口
    /// </summary>
    public interface IVRSetup
    {
        void VRStart();

        void VRStop();

        void Quit();
    }
}
