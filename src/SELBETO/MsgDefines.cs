/*
 * Integer message codes dispatched as area codes; the ten names take consecutive values from 100
 * to 109, so each name maps to exactly one code.
 */
namespace SELBETO
{
    /// <summary>
    /// 消息定义（作为区域码派发）
    /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
    /// </summary>
    public static class MsgDefines
    {
        public const int SHOW = 100;
        public const int BACKUI = 101;
        public const int ANATOMY = 102;
        public const int UPDATEPROGRESS = 103;
        public const int UPLOADMODELDATA = 104;
        public const int ShowOrHideMask = 105;
        public const int MallMsg = 106;
        public const int SceneCommand = 107;
        public const int OpenCommonView = 108;
        public const int AlertMessage = 109;
    }
}
