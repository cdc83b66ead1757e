namespace SELBETO
{
    /// <summary>
    /// AR 设置接口
    /// </summary>
    public interface IARSetup
    {
        void ARinit();

        void ARStart();

        void ARStop();

        void Quit();
    }
}
