/*
 * Declares app initialisation and a run check yielding ProjectInfo.
 */
namespace SELBETO.APP
{
    internal interface IAPPWork  // APP接口
    {
        void AppInit(string key, string companyName, string appName);
        bool IsRunApp(string info, out ProjectInfo content);
    }
}
