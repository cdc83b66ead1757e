namespace SELBETO
{
    /// <summary>
    /// 资源包名
    /// </summary>
    public static class ABInfo
    {
        /// <summary>
        /// Each value equals its constant's name.
        /// </summary>
        public const string ASSET_UI = "ASSET_UI";
        public const string ASSET_MODE = "ASSET_MODE";
        public const string ASSET_TOOLMODE = "ASSET_TOOLMODE";
        public const string ASSET_AUDIOS = "ASSET_AUDIOS";
        public const string ASSET_PREEFAB = "ASSET_PREEFAB";
        public const string ASSET_PREEFAB_PC = "ASSET_PREEFAB_PC";
        public const string ASSET_RESUME = "ASSET_RESUME";
        public const string ASSET_TEXTURE = "ASSET_TEXTURE";
    }
}
