/*
 * Holds the single camera type key, its value equal to its identifier.
 */
namespace SELBETO
{
    /// <summary>
    /// 相机类型键，注册和激活相机用同一个键
    /// </summary>
    public static class CameraTypeKey
    {
        public const string CameraTypeBase = "CameraTypeBase";
    }
}
