/*
 * Shader and material key strings. Each equals its identifier, so a lookup using one must match
 * that exact spelling.
 */
namespace SELBETO
{
    /// <summary>
    /// 着色器与材质常量
    /// </summary>
    public static class Config
    {
        public const string XYHlightShader = "XYHlightShader";
        public const string XYNormalShader = "XYNormalShader";
        public const string XYXrayMatPath = "XYXrayMatPath";
        public const string XYHlightDifTex = "XYHlightDifTex";
        public const string XYHlightCb = "XYHlightCb";
    }
}
