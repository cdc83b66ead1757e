/*
 * MarkPoint is 0 and HotPoint is 1; renaming either changes the text shown.
 */
namespace SELBETO.Data
{
    /// <summary>
    /// 标注点类型，按名字（ToString）显示
    /// </summary>
    public enum MarkPointType
    {
        MarkPoint,
        HotPoint
    }
}
