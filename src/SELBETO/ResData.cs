namespace SELBETO
{
    /// <summary>
    /// 隐藏文字的键（由 ResCoder 解码）
    /// </summary>
    public static class ResData
    {
        public const string Scene_ARConfig_ARConfigScene = "Scene_ARConfig_ARConfigScene";
    }
}
