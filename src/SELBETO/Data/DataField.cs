/*
 * Two anatomy data event codes, one for add and one for delete, each equal to its identifier.
 */
namespace SELBETO.Data
{
    /// <summary>
    /// 解剖数据事件码
    /// </summary>
    public static class DataField
    {
        public const string ANATOMY_MODEL_ADD = "ANATOMY_MODEL_ADD";
        public const string ANATOMY_MODEL_DEL = "ANATOMY_MODEL_DEL";
    }
}
