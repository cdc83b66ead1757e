/*
 * Pierce types for views; the members take default values 0 through 18 in declared order, so
 * UNSTACK is 0 and Disable is 1.
 */
namespace SELBETO.UI
{
    /// <summary>
    /// UI穿透类型（视图是否堆叠、是否挡住下层点击）
    /// UIManager 只对 Disable 加遮罩背景
    /// </summary>
    public enum UIPierceType
    {
        UNSTACK,
        Disable,
        All,
        NONE,
        UIPierceTypeNone,
        PierceNone,
        Pierce,
        Pierce_1,
        PierceLess,
        NotPierce,
        UnPierce,
        Penetrate,
        NO_Penetrate,
        OnlyBlock,
        Shelter,
        Bottom,
        PUC,
        HideNone,
        HideCurrShowNext
    }
}
