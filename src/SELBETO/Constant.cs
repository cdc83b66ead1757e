namespace SELBETO
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// 树形菜单控制器的上下文键（TreeMenuPanel 以 UIMsgID.TreeMenuController 注册）
        /// </summary>
        public const string MENULISTCONTEXT = UIMsgID.TreeMenuController;
        public const string MOCK_MODELNAME = "MOCK_MODELNAME";
        /// <summary>
        /// 动画帧率：60 帧在 30 fps 时为 2 秒
        /// </summary>
        public const float ANIMATION_FRAMERATE = 30f;
    }
}
